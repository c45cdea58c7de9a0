/*
 * Checks texture loading, texture registration in a bitmap manager, bitmap creation in every
 * coordinate kind, and the pixel helpers. LoadTexture writes a four-byte file under a non-ASCII
 * name into a fresh temp folder and loads it, and ImageListTests reuses it. Texture handles are
 * global, while BmpAddTexImage gives manager-local ids that bitmaps must use. Ids that were
 * removed, either singly or through a RemoveAll call, are expected to fail later lookups or return
 * 0.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using CSPainterElement;
using Xunit;
using static CSPainterElement.PainterElement.EBmpCoordType;

namespace CSPainterElement.Tests
{
    public class BitmapTests
    {
        // A texture loaded from a small file with a non-ASCII name.
        internal static uint LoadTexture()
        {
            // A new GUID folder per call keeps files from separate calls and separate test runs
            // from colliding.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            // The non-ASCII name checks that the path reaches the loader intact through
            // marshalling.
            string file = Path.Combine(dir, "雷达图 é.png");
            File.WriteAllBytes(file, new byte[] { 1, 2, 3, 4 });
            return PainterElement.BmpCreateTexImgFromFile(file);
        }

        [Fact]
        public void TexturesAreLoadedAndRegistered()
        {
            uint tex = LoadTexture();
            Assert.NotEqual(0u, tex);
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Assert.Equal(0u, PainterElement.BmpCreateTexImgFromFile(missing));
            Assert.Equal(0u, PainterElement.BmpHelperLoadTextureImage(missing));
            // A directory path gives 0 just like a missing file.
            Assert.Equal(0u, PainterElement.BmpHelperLoadTextureImage(Path.GetTempPath()));
            // The test assembly is used as an arbitrary existing file; any readable file gives a
            // non-zero handle.
            uint helperTex = PainterElement.BmpHelperLoadTextureImage(typeof(BitmapTests).Assembly.Location);
            Assert.NotEqual(0u, helperTex);
            Assert.NotEqual(tex, helperTex);

            uint h = PainterElement.CreateBitmapMgrScreenRelative();
            uint a = PainterElement.BmpAddTexImage(h, tex);
            uint b = PainterElement.BmpAddTexImage(h, helperTex);
            Assert.NotEqual(0u, a);
            Assert.NotEqual(a, b);
            // Texture handle 0 is never valid, so registering it gives id 0.
            Assert.Equal(0u, PainterElement.BmpAddTexImage(h, 0));
            PainterElement.BmpRemoveTexImg(h, a);
            // After BmpRemoveTexImg the id a no longer resolves, so a bitmap built on it is
            // refused with 0.
            Assert.Equal(0u, PainterElement.BmpAddBmp_v1(h, a, 1, 1, eBmpCoord_Screen, 0, 0, 0));
            Assert.NotEqual(0u, PainterElement.BmpAddBmp_v1(h, b, 1, 1, eBmpCoord_Screen, 0, 0, 0));
            PainterElement.BmpRemoveAllTexImgs(h);
            // RemoveAllTexImgs drops b too, so the same call that succeeded above now gives 0.
            Assert.Equal(0u, PainterElement.BmpAddBmp_v1(h, b, 1, 1, eBmpCoord_Screen, 0, 0, 0));
            PainterElement.RemoveBitmapMgr(h);
        }

        [Fact]
        public void BitmapsArePlacedChangedAndRemoved()
        {
            uint h = PainterElement.CreateBitmapMgrWorldRelative();
            uint tex = PainterElement.BmpAddTexImage(h, LoadTexture());
            // One bitmap per add variant and coordinate kind; all six must be non-zero and
            // distinct within the manager.
            var ids = new[]
            {
                PainterElement.BmpAddBmp_v1(h, tex, 4, 2, eBmpCoord_World, 1, 2, 3),
                PainterElement.BmpAddBmp_v2(h, tex, 4, 2, eBmpCoord_WorldFlat, 9, 1, 2, 3, 0, 0, 90),
                PainterElement.BmpAddBmp_v3(h, tex, 4, 2, eBmpCoord_WorldRelative, 9, 1, 2, 3),
                PainterElement.BmpAddBmp_v4(h, tex, 4, 2, eBmpCoord_Screen, 1, 2, 3, 0, 0, 0, 1),
                PainterElement.BmpAddBmp_v5(h, tex, 4, 2, eBmpCoord_ScreenRelative, 9, 1, 2, 3, 0, 0, 0, 1),
                PainterElement.BmpAddRoundedBmp(h, tex, 4, 2, eBmpCoord_World, 1, 2, 3, 4, 1),
            };
            Assert.DoesNotContain(0u, ids);
            Assert.Equal(ids.Length, ids.Distinct().Count());
            Assert.Equal(0u, PainterElement.BmpAddBmp_v1(h, 0, 4, 2, eBmpCoord_World, 1, 2, 3));

            // rounded: cornerSeg >= 1 and 0 <= cornerR <= min(qW, qH) * 0.5
            uint rounded = ids[5];
            // With a 4 by 2 quad the radius limit is min(4, 2) * 0.5 = 1, so corner segments 0
            // fail here.
            Assert.Equal(0u, PainterElement.BmpAddRoundedBmp(h, tex, 4, 2, eBmpCoord_World, 1, 2, 3, 0, 1));
            // Radius 1.5 is above the limit of 1 for a 4 by 2 quad.
            Assert.Equal(0u, PainterElement.BmpAddRoundedBmp(h, tex, 4, 2, eBmpCoord_World, 1, 2, 3, 4, 1.5f));
            Assert.Equal(0u, PainterElement.BmpAddRoundedBmp(h, tex, 4, 2, eBmpCoord_World, 1, 2, 3, 4, -1));
            // After resizing to 8 by 8 the limit becomes 4, so radius 5 is refused and the next
            // call with radius 4 is accepted.
            Assert.False(PainterElement.BmpUpdateRoundedBmpSize(h, rounded, 8, 8, 1, 5));
            Assert.True(PainterElement.BmpUpdateRoundedBmpSize(h, rounded, 8, 8, 1, 4));
            Assert.True(PainterElement.BmpUpdateBmpSize(h, ids[0], 6, 6));

            PainterElement.BmpMoveBmpTo(h, ids[0], 5, 5, 5);
            // Bitmaps are visible by default, and moving one does not change that.
            Assert.True(PainterElement.BmpIsBmpVisible(h, ids[0]));
            PainterElement.BmpSetBmpVisible(h, ids[0], false);
            Assert.False(PainterElement.BmpIsBmpVisible(h, ids[0]));
            PainterElement.BmpSetBmpVisible(h, ids[0], true);
            Assert.True(PainterElement.BmpIsBmpVisible(h, ids[0]));

            PainterElement.BmpRemoveBmp(h, ids[0]);
            // Once removed, the id is unknown: size updates fail and visibility reads as false.
            Assert.False(PainterElement.BmpUpdateBmpSize(h, ids[0], 6, 6));
            Assert.False(PainterElement.BmpIsBmpVisible(h, ids[0]));
            PainterElement.BmpRemoveAllBmps(h);
            // RemoveAllBmps removes every remaining bitmap, so ids[1] now reads as not visible.
            Assert.False(PainterElement.BmpIsBmpVisible(h, ids[1]));
            PainterElement.RemoveBitmapMgr(h);
        }

        [Fact]
        public void PixelHelpersSwapChannelsAndFlipRows()
        {
            // Sixteen bytes 0..15 form a 2 by 2 image of four RGBA pixels.
            byte[] px = Enumerable.Range(0, 16).Select(i => (byte)i).ToArray();
            GCHandle pin = GCHandle.Alloc(px, GCHandleType.Pinned);
            try
            {
                IntPtr data = pin.AddrOfPinnedObject();
                // Bytes 0 and 2 of each pixel swap, so 0,1,2,3 becomes 2,1,0,3.
                PainterElement.BmpHelperBGRAToRGBA(data, 2, 2);
                Assert.Equal(new byte[] { 2, 1, 0, 3, 6, 5, 4, 7, 10, 9, 8, 11, 14, 13, 12, 15 }, px);
                // The reverse conversion is the same swap, so it restores 0..15 exactly.
                PainterElement.BmpHelperRGBAToBGRA(data, 2, 2);
                Assert.Equal(Enumerable.Range(0, 16).Select(i => (byte)i), px);
                // Each row is 2 pixels or 8 bytes; the two rows change places, so bytes 8..15 come
                // first.
                PainterElement.BmpHelperInvertRGBADataY(data, 2, 2);
                Assert.Equal(new byte[] { 8, 9, 10, 11, 12, 13, 14, 15, 0, 1, 2, 3, 4, 5, 6, 7 }, px);
            }
            finally
            {
                // Freeing in finally releases the pin even when an assertion throws.
                pin.Free();
            }
        }
    }
}
