/*
 * Checks the lifetime of element handles across all kinds. Every Create function must give a
 * non-zero handle that differs from every other live handle, whatever the kind, and each handle is
 * freed with the Remove of its own kind. A Remove of the wrong kind must leave the handle usable,
 * and a freed handle must stop working. Tests run without parallelization because they share the
 * painter.
 */
using System;
using System.Collections.Generic;
using CSPainterElement;
using Xunit;

// The painter is driven from one thread, and its stand-in takes no locks.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CSPainterElement.Tests
{
    public class ElementTests
    {
        [Fact]
        public void EachCreateGivesANewHandleThatItsRemoveFrees()
        {
            // Each Create is paired with the Remove that frees its kind, and handles are later
            // freed by index.
            var pairs = new List<(Func<uint> create, Action<uint> remove)>
            {
                (PainterElement.CreateTextMgrWorldRelative, PainterElement.RemoveTextMgr),
                (PainterElement.CreateTextMgrWorldFlat, PainterElement.RemoveTextMgr),
                (PainterElement.CreateTextMgrScreenRelative, PainterElement.RemoveTextMgr),
                (PainterElement.CreateBitmapMgrWorldRelative, PainterElement.RemoveBitmapMgr),
                (PainterElement.CreateBitmapMgrScreenRelative, PainterElement.RemoveBitmapMgr),
                (PainterElement.CreateLonLatGrid, PainterElement.RemoveLonLatGrid),
                (PainterElement.CreateKMGrid, PainterElement.RemoveKMGrid),
                (PainterElement.CreateStationMgr, PainterElement.RemoveStationMgr),
                (PainterElement.CreateRect, PainterElement.RemoveRect),
                (PainterElement.CreatePath, PainterElement.RemovePath),
                (PainterElement.CreateSvg, PainterElement.RemoveSvg),
                (PainterElement.CreateScaleRuler, PainterElement.RemoveScaleRuler),
                (PainterElement.CreateImageList, PainterElement.RemoveImageList),
                (PainterElement.CreateConeRadar, PainterElement.RemoveConeRadar),
                (PainterElement.CreateTitle, PainterElement.RemoveTitle),
            };
            var handles = new List<uint>();
            // Handles must be unique across kinds, not only within one kind, so one list collects
            // them all.
            foreach (var (create, _) in pairs)
            {
                uint h = create();
                Assert.NotEqual(0u, h);
                Assert.DoesNotContain(h, handles);
                handles.Add(h);
            }
            for (int i = 0; i < pairs.Count; i++)
                pairs[i].remove(handles[i]);

            // a Remove of another kind's handle leaves it; a freed handle is unknown after
            uint text = PainterElement.CreateTextMgrWorldRelative();
            // A bitmap-manager Remove on a text handle must not free it, as the next assertion
            // shows.
            PainterElement.RemoveBitmapMgr(text);
            Assert.NotEqual(0u, PainterElement.TextAddStyle(text, 1));
            PainterElement.RemoveTextMgr(text);
            // After its own Remove the handle is unknown, so adding a style gives 0.
            Assert.Equal(0u, PainterElement.TextAddStyle(text, 1));
        }

        [Fact]
        public void ElementRootIsHungUnderANodeAndTheScene()
        {
            uint h = PainterElement.CreateTextMgrScreenRelative();
            // Node 7 and scene 8 are arbitrary ids; attaching and detaching must not affect the
            // handle itself.
            PainterElement.ElementRootAddToTransform(h, 7);
            PainterElement.ElementRootAddToScene(h, 8);
            PainterElement.ElementRootRemoveFromTransform(h, 7);
            PainterElement.ElementRootRemoveFromScene(h, 8);
            // After both detaches the manager still works.
            Assert.NotEqual(0u, PainterElement.TextAddStyle(h, 1));
            PainterElement.RemoveTextMgr(h);
        }
    }
}
