/*
 * Generic wrappers over Marshal.SizeOf, OffsetOf and PtrToStructure that take the type as a type
 * argument, with PtrToStructure also casting its result to T.
 */
using System;
using System.Runtime.InteropServices;

namespace NAudio.Utils
{
    public static class MarshalHelpers
    {
        public static int SizeOf<T>()
        {
            return Marshal.SizeOf(typeof(T));
        }

        public static IntPtr OffsetOf<T>(string fieldName)
        {
            return Marshal.OffsetOf(typeof(T), fieldName);
        }

        public static T PtrToStructure<T>(IntPtr pointer)
        {
            return (T)Marshal.PtrToStructure(pointer, typeof(T));
        }
    }
}
