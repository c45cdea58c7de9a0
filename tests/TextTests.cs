/*
 * Checks the text manager's root type, its styles and its strings. Each Create function sets the
 * initial root type, which can be changed later. Style ids are tied to the manager that issued
 * them and are all dropped by TextClearStyle. Strings are added through three variants, updated,
 * moved and hidden, and are only lost through TextClearStrings or by removing the manager.
 */
using System.Linq;
using CSPainterElement;
using Xunit;
using static CSPainterElement.PainterElement.ETransformType;

namespace CSPainterElement.Tests
{
    public class TextTests
    {
        [Fact]
        public void RootTypeAndStylesAreKept()
        {
            uint flat = PainterElement.CreateTextMgrWorldFlat();
            uint rel = PainterElement.CreateTextMgrWorldRelative();
            uint scr = PainterElement.CreateTextMgrScreenRelative();
            // Each Create variant sets the matching initial root type.
            Assert.Equal(eTransform_WorldFlat, PainterElement.TextGetRootType(flat));
            Assert.Equal(eTransform_WorldRelative, PainterElement.TextGetRootType(rel));
            Assert.Equal(eTransform_ScreenRelative, PainterElement.TextGetRootType(scr));
            PainterElement.TextChangeRootType(flat, eTransform_Screen);
            Assert.Equal(eTransform_Screen, PainterElement.TextGetRootType(flat));
            // These two calls have no result to check and only need to run without error.
            PainterElement.TextInitSubTransType(flat, eTransform_World);
            PainterElement.TextSetDefaultStyle(flat, 11);

            uint a = PainterElement.TextAddStyle(flat, 11);
            uint b = PainterElement.TextAddStyle(flat, 12);
            Assert.NotEqual(0u, a);
            Assert.NotEqual(a, b);
            Assert.True(PainterElement.TextUpdateStyle(flat, a, 13));
            // Style id 0 is never issued, so the update fails.
            Assert.False(PainterElement.TextUpdateStyle(flat, 0, 13));
            // A style from one manager is unknown to another manager, even when the ids happen to
            // collide.
            Assert.False(PainterElement.TextUpdateStyle(rel, a, 13));
            PainterElement.TextClearStyle(flat);
            // TextClearStyle drops every style, so b fails as well as a.
            Assert.False(PainterElement.TextUpdateStyle(flat, b, 13));

            PainterElement.RemoveTextMgr(flat);
            // A removed manager gives 0 when a style is added, as for any unknown handle.
            Assert.Equal(0u, PainterElement.TextAddStyle(flat, 11));
            PainterElement.RemoveTextMgr(rel);
            PainterElement.RemoveTextMgr(scr);
        }

        [Fact]
        public void StringsAreAddedUpdatedAndCleared()
        {
            uint h = PainterElement.CreateTextMgrWorldRelative();
            uint ts = PainterElement.TextAddStyle(h, 21);
            uint s1 = PainterElement.TextAddString_v1(h, 0, ts);
            uint s2 = PainterElement.TextAddString_v2(h, "雷达站 Ω", 1, ts, 1, 2, 3, 45);
            uint s3 = PainterElement.TextAddString_v3(h, "Radar", 2, ts, 1, 2, 3, 0, 10, 4, true);
            Assert.NotEqual(0u, s1);
            // Distinct() over the three ids checks that no two variants return the same string
            // handle.
            Assert.Equal(3, new[] { s1, s2, s3 }.Distinct().Count());
            Assert.True(PainterElement.TextUpdateString(h, s2, "气象 é", 3, ts, 4, 5, 6, 90, 8, 2, false));
            Assert.False(PainterElement.TextUpdateString(h, 0, "x", 0, ts, 0, 0, 0, 0, 0, 0, false));
            PainterElement.TextTranslate(h, s1, 7, 8, 9);
            PainterElement.TextRotate(h, s1, 30);
            PainterElement.TextSetVisible(h, s1, false);

            // clearing the styles leaves the strings
            PainterElement.TextClearStyle(h);
            // The update succeeds even though ts was cleared along with all styles, so a string
            // update does not require a held style.
            Assert.True(PainterElement.TextUpdateString(h, s3, "Radar", 2, ts, 1, 2, 3, 0, 10, 4, true));
            PainterElement.TextClearStrings(h);
            // After TextClearStrings no string handle resolves, so the update reports false.
            Assert.False(PainterElement.TextUpdateString(h, s1, "", 0, ts, 0, 0, 0, 0, 0, 0, false));
            PainterElement.RemoveTextMgr(h);
        }
    }
}
