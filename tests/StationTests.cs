/*
 * Checks a station manager's properties and stations. Properties get ids from StnCreateProperty
 * and are changed by setters that return nothing, so here those setters only need to run without
 * error. Stations are created at a position, counted, read back, given property values through
 * each typed variant, and deleted. Reads of a deleted station or a removed manager must fail
 * without changing their outputs.
 */
using CSPainterElement;
using Xunit;
using static CSPainterElement.PainterElement.EPropertyValueType;

namespace CSPainterElement.Tests
{
    public class StationTests
    {
        [Fact]
        public void PropertiesAreCreatedAndChanged()
        {
            uint h = PainterElement.CreateStationMgr();
            // Text and symbol properties in the same manager must get distinct non-zero ids.
            uint text = PainterElement.StnCreateProperty(h, ePropValue_Text, 1, 2, 5, 255, 0, 0, 255, "温度");
            uint sym = PainterElement.StnCreateProperty(h, ePropValue_Symbol, 0, 0, 0, 0, 0, 0, 255, "symbol");
            Assert.NotEqual(0u, text);
            Assert.NotEqual(text, sym);
            // Manager handle 0 is never valid, so the property is refused with 0.
            Assert.Equal(0u, PainterElement.StnCreateProperty(0, ePropValue_Text, 0, 0, 0, 0, 0, 0, 0, "x"));
            PainterElement.StnSetPropVis(h, text, false);
            PainterElement.StnSetPropTextStyle(h, text, 6);
            PainterElement.StnSetPropColor(h, text, 0, 255, 0, 128);
            PainterElement.StnSetPropSymbol(h, sym, 77);
            PainterElement.StnSetPropPosition(h, text, 3, 4);
            PainterElement.StnSetPropRotation(h, text, 45);
            PainterElement.StnSetPropScale(h, text, 2, 2);
            PainterElement.RemoveStationMgr(h);
        }

        [Fact]
        public void StationsAreCreatedReadAndDeleted()
        {
            uint h = PainterElement.CreateStationMgr();
            uint prop = PainterElement.StnCreateProperty(h, ePropValue_Text, 0, 0, 0, 0, 0, 0, 255, "value");
            // The first three numbers come back from StnGetStationPostion in this order.
            uint a = PainterElement.StnCreateStation(h, 116.4f, 39.9f, 50, "北京", "站点 A");
            uint b = PainterElement.StnCreateStation(h, 121.5f, 31.2f, 4, "上海", "站点 B");
            Assert.NotEqual(0u, a);
            Assert.NotEqual(a, b);
            Assert.Equal(2, PainterElement.StnGetStationCount(h));
            float x = 0, y = 0, z = 0;
            Assert.True(PainterElement.StnGetStationPostion(h, a, ref x, ref y, ref z));
            Assert.Equal((116.4f, 39.9f, 50f), (x, y, z));
            // Each variant sets the same property with a different value type: none, int, float,
            // double and string.
            PainterElement.StnSetStationPropValue_sym(h, a, prop);
            PainterElement.StnSetStationPropValue_v1(h, a, prop, 3);
            PainterElement.StnSetStationPropValue_v2(h, b, prop, 2.5f);
            PainterElement.StnSetStationPropValue_v3(h, b, prop, 1.25);
            PainterElement.StnSetStationPropValue_v4(h, a, prop, "晴");

            PainterElement.StnDeleteStation(h, a);
            Assert.Equal(1, PainterElement.StnGetStationCount(h));
            // The nonzero starting values prove that a failed lookup leaves the ref outputs
            // unchanged.
            float ux = -1, uy = -2, uz = -3;
            Assert.False(PainterElement.StnGetStationPostion(h, a, ref ux, ref uy, ref uz));
            Assert.Equal((-1f, -2f, -3f), (ux, uy, uz));
            PainterElement.RemoveStationMgr(h);
            // After the manager is removed, its stale handle reports zero stations.
            Assert.Equal(0, PainterElement.StnGetStationCount(h));
        }
    }
}
