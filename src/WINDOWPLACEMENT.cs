/*
 * Serializable structs with the fields of the Win32 WINDOWPLACEMENT, POINT and RECT structures;
 * the placement nests two points and a rectangle.
 */
using System;

namespace GaldeDex
{
    [Serializable]
    public struct WINDOWPLACEMENT
    {
        /// <summary>
        /// In Win32 use, length must hold the structure's size in bytes.
        /// </summary>
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        public RECT normalPosition;
    }

    [Serializable]
    public struct POINT
    {
        public int x;
        public int y;
    }

    [Serializable]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
