using UnityEngine;
using UnityEngine.UI;

namespace launchpadunity.Assets.Scripts.View {
    /// <summary>
    /// Holds a count for a horizontal layout. Merge currently changes nothing.
    /// </summary>
    public class HorizontalLayoutMerger : MonoBehaviour {

        HorizontalLayoutGroup horizontalLayoutGroup;
        public int count = 3;

        // Use this for initialization
        void Start()
        {
            // Called at start, matching GridLayoutMerger.
            Merge();
        }

        public void Merge()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
