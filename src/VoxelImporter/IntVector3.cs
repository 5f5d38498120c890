/*
 * An integer x, y, z position in a voxel grid, as FlagTable3 indexes its flags; Max takes the
 * larger of each component.
 */
namespace VoxelImporter
{
    public struct IntVector3
    {
        public int x, y, z;

        public IntVector3(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static IntVector3 Max(IntVector3 a, IntVector3 b)
        {
            return new IntVector3(System.Math.Max(a.x, b.x), System.Math.Max(a.y, b.y), System.Math.Max(a.z, b.z));
        }
    }
}
