/*
 * Enums for mesh faces and material properties, plus a MeshGroup struct packed to byte alignment
 * so its layout is fixed for interop.
 */
using System;
using System.Runtime.InteropServices;
using AOT;

namespace Oculus.Spatializer.Propagation
{
    public enum FaceType : uint
    {
        TRIANGLES,
        QUADS
    }

    public enum MaterialProperty : uint
    {
        ABSORPTION,
        TRANSMISSION,
        SCATTERING
    }

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct MeshGroup
    {
        /// <summary>
        /// UIntPtr fields take the platform's pointer size, while faceType is marshaled as four
        /// bytes.
        /// </summary>
        public UIntPtr indexOffset;
        public UIntPtr faceCount;
        [MarshalAs(UnmanagedType.U4)]
        public FaceType faceType;
        public IntPtr material;
    }
}
