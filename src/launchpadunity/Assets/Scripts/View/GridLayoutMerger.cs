/*
 * Sizes the GridLayoutGroup's cells so that xCount columns and yCount rows fill this object's
 * RectTransform. Merge runs on Start and can be called again after the rect changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace launchpadunity.Assets.Scripts.View {
    public class GridLayoutMerger : MonoBehaviour {

        GridLayoutGroup gridLayoutGroup;
        public int xCount = 3;
        public int yCount = 3;

        // Use this for initialization
        void Start () {
            Merge();
        }

        public void Merge()
        {
            gridLayoutGroup = GetComponent<GridLayoutGroup>();
            gridLayoutGroup.cellSize = new Vector2(100.0f, 100.0f);

            RectTransform rt = GetComponent<RectTransform>();
            Debug.Log(rt.rect.size);

            // For example, a 600 x 300 rect with 3 x 3 gives 200 x 100 cells. Grid spacing and
            // padding are not subtracted.
            gridLayoutGroup.cellSize = new Vector2(rt.rect.size.x / xCount, rt.rect.size.y / yCount);
        }
        
        // Update is called once per frame
	    void Update () {
		
	    }
    }
}
