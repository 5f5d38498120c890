/*
 * Stores a sparse 3D grid of on/off flags as jagged arrays indexed by x, then y, then word, with
 * each ulong word holding 64 consecutive z values. Set grows the arrays on demand and tracks the
 * largest extent seen in reserve. Get reads without allocating, and AllAction walks every set
 * flag. Clear drops the storage but keeps reserve, so later allocations start at the previous
 * size.
 */
using UnityEngine;
using System.Collections.Generic;


namespace VoxelImporter
{
    public class FlagTable3
    {
        IntVector3 reserve;
        ulong[][][] table;

        int bufferSize
        {
            // This is the number of words needed for reserve.z values: a reserve of 130 needs 3.
            get { return Mathf.CeilToInt(this.reserve.z / 64.0f); }
        }


        public FlagTable3(int reserveX = 0, int reserveY = 0, int reserveZ = 0)
        {
            this.reserve = new IntVector3(reserveX, reserveY, reserveZ);
        }

        public void Set(int x, int y, int z, bool flag)
        {
            // For example, z 130 lands in word 2, bit 2.
            int iy = Mathf.FloorToInt(z / 64.0f);
            int bit = z % 64;

            if (flag == false)
            {
                // Clearing a flag in storage that does not exist returns early, so clearing never
                // allocates.
                if (this.table == null) return;
                if (this.table.Length <= x) return;
                if (this.table[x] == null) return;
                if (this.table[x].Length <= y) return;
                if (this.table[x][y] == null) return;
                if (this.table[x][y].Length <= iy) return;
            }

            // reserve becomes the componentwise maximum with the coordinate plus one, so new
            // arrays are sized for everything written so far.
            this.reserve = IntVector3.Max(this.reserve, new IntVector3(x + 1, y + 1, z + 1));

            if (this.table == null)
            {
                this.table = new ulong[this.reserve.x][][];
            }

            if (this.table.Length <= x)
            {
                // The outer array grows only to x + 1, copying the existing inner array references
                // into it.
                var newTable = new ulong[x + 1][][];
                this.table.CopyTo(newTable, 0);
                this.table = newTable;
            }

            if (this.table[x] == null)
            {
                this.table[x] = new ulong[this.reserve.y][];
            }

            if (this.table[x].Length <= y)
            {
                var newTable = new ulong[y + 1][];
                this.table[x].CopyTo(newTable, 0);
                this.table[x] = newTable;
            }

            if (this.table[x][y] == null)
            {
                this.table[x][y] = new ulong[this.reserve.z];
            }

            if (this.table[x][y].Length <= iy)
            {
                var newTable = new ulong[this.bufferSize];
                this.table[x][y].CopyTo(newTable, 0);
                this.table[x][y] = newTable;
            }

            if (flag == true)
            {
                // The ulong cast makes the shift 64-bit; an int shift would wrap for bit 32 and
                // above.
                this.table[x][y][iy] |= ((ulong)1 << bit);
            }
            else
            {
                this.table[x][y][iy] &= ~((ulong)1 << bit);
            }
        }

        public void Set(IntVector3 pos, bool flag)
        {
            this.Set(pos.x, pos.y, pos.z, flag);
        }

        public bool Get(int x, int y, int z)
        {
            int iy = Mathf.FloorToInt(z / 64.0f);
            int bit = z % 64;

            if (this.table == null) return false;
            // Out-of-range or negative indices read as false instead of throwing.
            if (this.table.Length <= x || x < 0) return false;
            if (this.table[x] == null) return false;
            if (this.table[x].Length <= y || y < 0) return false;
            if (this.table[x][y] == null) return false;
            if (this.table[x][y].Length <= iy || iy < 0) return false;
            return (this.table[x][y][iy] & ((ulong)1 << bit)) != 0;
        }

        public bool Get(IntVector3 pos)
        {
            return this.Get(pos.x, pos.y, pos.z);
        }


        public void Clear()
        {
            this.table = null;
        }

        public void AllAction(System.Action<int, int, int> action)
        {
            if (this.table == null) return;

            for (int ix = 0; ix < this.table.Length; ++ix)
            {
                if (this.table[ix] == null) continue;

                for (int iy = 0; iy < this.table[ix].Length; ++iy)
                {
                    if (this.table[ix][iy] == null) continue;

                    for (int k = 0; k < this.table[ix][iy].Length; ++k)
                    {
                        // Flags are visited in ascending x, then y, then z, with every one of the
                        // 64 bits in each word checked through Get.
                        for (int bit = 0; bit < 64; ++bit)
                        {
                            int z = k * 64 + bit;
                            if (this.Get(ix, iy, z)) action(ix, iy, z);
                        }
                    }
                }
            }
        }
    }
}
