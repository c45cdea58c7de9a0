/*
 * Checks that an image list adds a single image, replaces its contents with a batch, and removes
 * images one by one or all together. Vertex data is passed as pinned float arrays with four floats
 * per image, and the batch call writes new ids into a pinned int array along with a count. Image
 * ids are ints, and -1 means failure.
 */
using System.Runtime.InteropServices;
using CSPainterElement;
using Xunit;

namespace CSPainterElement.Tests
{
    public class ImageListTests
    {
        [Fact]
        public void ImageListImagesAreSetAddedAndRemoved()
        {
            uint h = PainterElement.CreateImageList();
            uint tex = BitmapTests.LoadTexture();
            float[] quad = { 4, 2, 10, 20 };
            // Twelve floats give four per image for the three textures below.
            GCHandle vtx = GCHandle.Alloc(new float[] { 4, 2, 0, 0, 4, 2, 8, 0, 4, 2, 16, 0 }, GCHandleType.Pinned);
            // The middle handle 0 is never valid, so only two of the three images are expected.
            GCHandle texes = GCHandle.Alloc(new[] { tex, 0u, tex }, GCHandleType.Pinned);
            GCHandle one = GCHandle.Alloc(quad, GCHandleType.Pinned);
            int[] ids = new int[3];
            GCHandle outIds = GCHandle.Alloc(ids, GCHandleType.Pinned);
            try
            {
                // AddImage takes the float count 4 and returns a non-negative id on success.
                int added = PainterElement.ImageListAddImage(h, tex, one.AddrOfPinnedObject(), 4);
                Assert.NotEqual(-1, added);
                Assert.Equal(-1, PainterElement.ImageListAddImage(h, 0, one.AddrOfPinnedObject(), 4));

                // the texture handle that is not held gives no image
                int count = 0;
                // The 12 here is the float count, while 3 is the texture count.
                PainterElement.ImageListSetImages(h, texes.AddrOfPinnedObject(), 3, vtx.AddrOfPinnedObject(), 12,
                    outIds.AddrOfPinnedObject(), ref count);
                // The invalid texture is skipped, and the two made ids fill the first two slots
                // that the test then reads.
                Assert.Equal(2, count);
                Assert.NotEqual(ids[0], ids[1]);
                // SetImages replaces the list's earlier contents, so the image added before is
                // gone.
                Assert.False(PainterElement.ImageListRemoveImage(h, added));

                Assert.True(PainterElement.ImageListRemoveImage(h, ids[0]));
                // A second remove of the same id fails because it is no longer held.
                Assert.False(PainterElement.ImageListRemoveImage(h, ids[0]));
                PainterElement.ImageListRemoveAllImages(h);
                Assert.False(PainterElement.ImageListRemoveImage(h, ids[1]));
            }
            finally
            {
                // The pins are freed in finally so they are released even if an assertion fails.
                vtx.Free();
                texes.Free();
                one.Free();
                outIds.Free();
            }
            PainterElement.RemoveImageList(h);
        }
    }
}
