// Stand-in for UnityEngine.LayerMask (Unity engine): a 32-bit layer mask, converts to and from int.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private int m_Bits;

        public int value => m_Bits;

        public static implicit operator int(LayerMask mask) => mask.m_Bits;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Bits = intVal };
    }
}
