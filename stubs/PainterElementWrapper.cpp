// Stand-in for PainterElementWrapper.dll, the native painter that src/PainterElement.cs calls.
// The real painter is a renderer; this stand-in draws nothing. It exports the entry points that
// PainterElement.cs declares and keeps the handles, ids and values they hand in and give back.
// A handle or id it does not hold makes a call do nothing and return 0, false or -1.
// It takes no locks: the painter is driven from one thread.
#include <algorithm>
#include <codecvt>
#include <cstdint>
#include <cstdio>
#include <locale>
#include <map>
#include <set>
#include <string>
#include <utility>
#include <variant>

#define EXPORT extern "C" __attribute__((visibility("default")))

typedef int32_t BOOL32; // a C# bool parameter without MarshalAs arrives as a 4-byte Win32 BOOL

namespace {

// ETransformType of PainterElement.cs
enum { eTransform_World, eTransform_Screen, eTransform_WorldFlat, eTransform_WorldRelative, eTransform_ScreenRelative };

enum Kind { kText, kBitmap, kLonLatGrid, kKMGrid, kStation, kRect, kPath, kSvg, kScaleRuler, kImageList, kConeRadar, kTitle };

struct TextString {
    std::u16string text;
    int32_t zIndex = 0;
    uint32_t tsId = 0;
    float x = 0, y = 0, z = 0, angle = 0, qW = 0, qH = 0;
    bool useWorldSize = false, visible = true;
};

struct Bitmap {
    uint32_t texImgId;
    float qW, qH;
    int32_t coordType;
    uint32_t hca;
    float cx, cy, cz;
    float rotation[4]; // rx, ry, rz, or the quaternion qx, qy, qz, qw
    bool quaternion;
    int32_t cornerSeg; // 0 for a bitmap that is not rounded
    float cornerR;
    bool visible = true;
};

struct Property {
    int32_t valueType; // EPropertyValueType: text or symbol
    float x, y;
    uint32_t hTs;
    uint8_t color[4];
    std::u16string name;
    bool visible = true;
    uint32_t symbol = 0;
    float rotation = 0, scaleX = 1, scaleY = 1;
};

struct Station {
    float x, y, z;
    std::u16string name, desc;
    std::map<uint32_t, std::variant<std::monostate, int32_t, float, double, std::u16string>> values; // by property
};

struct Image {
    uint32_t hTi;
    float qW, qH, x, y;
};

struct Element {
    Kind kind;
    std::set<uint32_t> transformNodes, sceneNodes;
    // text manager
    int32_t rootType = 0, subTransType = 0;
    uint32_t defaultStyle = 0;
    std::map<uint32_t, uint32_t> styles; // style id -> hTs
    std::map<uint32_t, TextString> strings;
    // bitmap manager
    std::map<uint32_t, uint32_t> texImgs; // texImgId -> texture handle
    std::map<uint32_t, Bitmap> bmps;
    // station manager
    std::map<uint32_t, Property> props;
    std::map<uint32_t, Station> stations;
    // image list
    std::map<int32_t, Image> images;
};

std::map<uint32_t, Element> g_elements;
std::map<uint32_t, std::string> g_textures; // texture handle -> the file's bytes
uint32_t g_lastId = 0;

// Keeps v under a new handle or id. They all come from one counter, so none is given out twice.
template <class M> uint32_t Keep(M& m, typename M::mapped_type v) {
    uint32_t id = ++g_lastId;
    m[typename M::key_type(id)] = std::move(v);
    return id;
}

template <class M> typename M::mapped_type* FindIn(M& m, typename M::key_type id) {
    auto it = m.find(id);
    return it == m.end() ? nullptr : &it->second;
}

Element* Find(uint32_t h) { return FindIn(g_elements, h); }

Element* Find(uint32_t h, Kind kind) {
    Element* e = Find(h);
    return e && e->kind == kind ? e : nullptr;
}

uint32_t Create(Kind kind) { return Keep(g_elements, Element{kind}); }

uint32_t CreateText(int32_t rootType) {
    uint32_t h = Create(kText);
    g_elements[h].rootType = rootType;
    return h;
}

std::u16string Utf16(const char16_t* s) { return s ? std::u16string(s) : std::u16string(); }

uint32_t AddString(uint32_t hElement, const TextString& s) {
    Element* e = Find(hElement, kText);
    return e ? Keep(e->strings, s) : 0;
}

TextString* FindString(uint32_t hElement, uint32_t id) {
    Element* e = Find(hElement, kText);
    return e ? FindIn(e->strings, id) : nullptr;
}

// Opens the file at a UTF-16 path, turned into UTF-8, and keeps its bytes as a new texture.
uint32_t LoadTexture(const char16_t* file) {
    std::string path;
    try {
        path = std::wstring_convert<std::codecvt_utf8_utf16<char16_t>, char16_t>().to_bytes(Utf16(file));
    } catch (const std::range_error&) {
        return 0;
    }
    FILE* f = std::fopen(path.c_str(), "rb");
    if (!f) return 0;
    std::string bytes;
    char buf[4096];
    for (size_t n; (n = std::fread(buf, 1, sizeof buf, f)) > 0;) bytes.append(buf, n);
    bool read = !std::ferror(f);
    std::fclose(f);
    if (!read) return 0;
    return Keep(g_textures, std::move(bytes));
}

uint32_t AddBmp(uint32_t hElement, const Bitmap& b) {
    Element* e = Find(hElement, kBitmap);
    return e && e->texImgs.count(b.texImgId) ? Keep(e->bmps, b) : 0;
}

Bitmap* FindBmp(uint32_t hElement, uint32_t bmpId) {
    Element* e = Find(hElement, kBitmap);
    return e ? FindIn(e->bmps, bmpId) : nullptr;
}

// CornerSeg >= 1, and 0 <= CornerR <= min(qW, qH) * 0.5
bool RoundedRuleHolds(float qW, float qH, int32_t cornerSeg, float cornerR) {
    return cornerSeg >= 1 && cornerR >= 0 && cornerR <= std::min(qW, qH) * 0.5f;
}

Property* FindProp(uint32_t h, uint32_t hProp) {
    Element* e = Find(h, kStation);
    return e ? FindIn(e->props, hProp) : nullptr;
}

Station* FindStation(uint32_t h, uint32_t hStation) {
    Element* e = Find(h, kStation);
    return e ? FindIn(e->stations, hStation) : nullptr;
}

template <class V> void SetStationValue(uint32_t h, uint32_t hStation, uint32_t hProp, V val) {
    Station* s = FindStation(h, hStation);
    if (s && FindProp(h, hProp)) s->values[hProp] = val;
}

// One image of four floats qW, qH, x, y; -1 for a texture that is not held.
int32_t AddImage(Element& e, uint32_t hTi, const float* v) {
    return g_textures.count(hTi) ? int32_t(Keep(e.images, Image{hTi, v[0], v[1], v[2], v[3]})) : -1;
}

void Remove(uint32_t h, Kind kind) {
    if (Find(h, kind)) g_elements.erase(h);
}

} // namespace

// create
EXPORT uint32_t CreateTextMgrWorldRelative() { return CreateText(eTransform_WorldRelative); }
EXPORT uint32_t CreateTextMgrWorldFlat() { return CreateText(eTransform_WorldFlat); }
EXPORT uint32_t CreateTextMgrScreenRelative() { return CreateText(eTransform_ScreenRelative); }
EXPORT uint32_t CreateBitmapMgrWorldRelative() { return Create(kBitmap); }
EXPORT uint32_t CreateBitmapMgrScreenRelative() { return Create(kBitmap); }
EXPORT uint32_t CreateLonLatGrid() { return Create(kLonLatGrid); }
EXPORT uint32_t CreateKMGrid() { return Create(kKMGrid); }
EXPORT uint32_t CreateStationMgr() { return Create(kStation); }
EXPORT uint32_t CreateRect() { return Create(kRect); }
EXPORT uint32_t CreatePath() { return Create(kPath); }
EXPORT uint32_t CreateSvg() { return Create(kSvg); }
EXPORT uint32_t CreateScaleRuler() { return Create(kScaleRuler); }
EXPORT uint32_t CreateImageList() { return Create(kImageList); }
EXPORT uint32_t CreateConeRadar() { return Create(kConeRadar); }
EXPORT uint32_t CreateTitle() { return Create(kTitle); }

// remove
EXPORT void RemoveTextMgr(uint32_t h) { Remove(h, kText); }
EXPORT void RemoveBitmapMgr(uint32_t h) { Remove(h, kBitmap); }
EXPORT void RemoveLonLatGrid(uint32_t h) { Remove(h, kLonLatGrid); }
EXPORT void RemoveKMGrid(uint32_t h) { Remove(h, kKMGrid); }
EXPORT void RemoveStationMgr(uint32_t h) { Remove(h, kStation); }
EXPORT void RemoveRect(uint32_t h) { Remove(h, kRect); }
EXPORT void RemovePath(uint32_t h) { Remove(h, kPath); }
EXPORT void RemoveSvg(uint32_t h) { Remove(h, kSvg); }
EXPORT void RemoveScaleRuler(uint32_t h) { Remove(h, kScaleRuler); }
EXPORT void RemoveImageList(uint32_t h) { Remove(h, kImageList); }
EXPORT void RemoveConeRadar(uint32_t h) { Remove(h, kConeRadar); }
EXPORT void RemoveTitle(uint32_t h) { Remove(h, kTitle); }

// element roots: hNode is a node of the caller's own transform calls, taken as given
EXPORT void ElementRootAddToTransform(uint32_t hElement, uint32_t hNode) {
    if (Element* e = Find(hElement)) e->transformNodes.insert(hNode);
}
EXPORT void ElementRootRemoveFromTransform(uint32_t hElement, uint32_t hNode) {
    if (Element* e = Find(hElement)) e->transformNodes.erase(hNode);
}
EXPORT void ElementRootAddToScene(uint32_t hElement, uint32_t hNode) {
    if (Element* e = Find(hElement)) e->sceneNodes.insert(hNode);
}
EXPORT void ElementRootRemoveFromScene(uint32_t hElement, uint32_t hNode) {
    if (Element* e = Find(hElement)) e->sceneNodes.erase(hNode);
}

// text manager
EXPORT void TextChangeRootType(uint32_t hElement, int32_t rootType) {
    if (Element* e = Find(hElement, kText)) e->rootType = rootType;
}
EXPORT int32_t TextGetRootType(uint32_t hElement) {
    Element* e = Find(hElement, kText);
    return e ? e->rootType : 0;
}
EXPORT void TextInitSubTransType(uint32_t h, int32_t strTransType) {
    if (Element* e = Find(h, kText)) e->subTransType = strTransType;
}
EXPORT void TextSetDefaultStyle(uint32_t hElement, uint32_t hTs) {
    if (Element* e = Find(hElement, kText)) e->defaultStyle = hTs;
}
EXPORT uint32_t TextAddStyle(uint32_t hElement, uint32_t hTs) {
    Element* e = Find(hElement, kText);
    return e ? Keep(e->styles, hTs) : 0;
}
EXPORT bool TextUpdateStyle(uint32_t hElement, uint32_t id, uint32_t hTs) {
    Element* e = Find(hElement, kText);
    if (!e || !e->styles.count(id)) return false;
    e->styles[id] = hTs;
    return true;
}
EXPORT uint32_t TextAddString_v1(uint32_t hElement, int32_t zIndex, uint32_t tsId) {
    return AddString(hElement, TextString{u"", zIndex, tsId});
}
EXPORT uint32_t TextAddString_v2(uint32_t hElement, const char16_t* wcz, int32_t zIndex, uint32_t tsId,
                                 float x, float y, float z, float angle) {
    return AddString(hElement, TextString{Utf16(wcz), zIndex, tsId, x, y, z, angle});
}
EXPORT uint32_t TextAddString_v3(uint32_t hElement, const char16_t* wcz, int32_t zIndex, uint32_t tsId,
                                 float x, float y, float z, float angle, float qW, float qH, BOOL32 useWorldSize) {
    return AddString(hElement, TextString{Utf16(wcz), zIndex, tsId, x, y, z, angle, qW, qH, useWorldSize != 0});
}
// every field is replaced; the visibility stays
EXPORT bool TextUpdateString(uint32_t hElement, uint32_t id, const char16_t* wcz, int32_t zIndex, uint32_t tsId,
                             float x, float y, float z, float angle, float qW, float qH, BOOL32 useWorldSize) {
    TextString* s = FindString(hElement, id);
    if (!s) return false;
    *s = TextString{Utf16(wcz), zIndex, tsId, x, y, z, angle, qW, qH, useWorldSize != 0, s->visible};
    return true;
}
// the strings keep their tsIds
EXPORT void TextClearStyle(uint32_t hElement) {
    if (Element* e = Find(hElement, kText)) e->styles.clear();
}
EXPORT void TextClearStrings(uint32_t hElement) {
    if (Element* e = Find(hElement, kText)) e->strings.clear();
}
EXPORT void TextTranslate(uint32_t hElement, uint32_t id, float x, float y, float z) {
    if (TextString* s = FindString(hElement, id)) { s->x = x; s->y = y; s->z = z; }
}
EXPORT void TextRotate(uint32_t hElement, uint32_t id, float angle) {
    if (TextString* s = FindString(hElement, id)) s->angle = angle;
}
EXPORT void TextSetVisible(uint32_t hElement, uint32_t id, BOOL32 bVis) {
    if (TextString* s = FindString(hElement, id)) s->visible = bVis != 0;
}

// bitmap manager: textures
EXPORT uint32_t BmpCreateTexImgFromFile(const char16_t* file) { return LoadTexture(file); }
EXPORT uint32_t BmpHelperLoadTextureImage(const char16_t* file) { return LoadTexture(file); }
EXPORT uint32_t BmpAddTexImage(uint32_t hElement, uint32_t hTi) {
    Element* e = Find(hElement, kBitmap);
    return e && g_textures.count(hTi) ? Keep(e->texImgs, hTi) : 0;
}
EXPORT void BmpRemoveTexImg(uint32_t hElement, uint32_t id) {
    if (Element* e = Find(hElement, kBitmap)) e->texImgs.erase(id);
}
EXPORT void BmpRemoveAllTexImgs(uint32_t hElement) {
    if (Element* e = Find(hElement, kBitmap)) e->texImgs.clear();
}

// bitmap manager: bitmaps
EXPORT uint32_t BmpAddBmp_v1(uint32_t hElement, uint32_t texImgId, float qW, float qH, int32_t ct, float cx, float cy, float cz) {
    return AddBmp(hElement, Bitmap{texImgId, qW, qH, ct, 0, cx, cy, cz});
}
EXPORT uint32_t BmpAddBmp_v2(uint32_t hElement, uint32_t texImgId, float qW, float qH, int32_t ct, uint32_t hca,
                             float cx, float cy, float cz, float rx, float ry, float rz) {
    return AddBmp(hElement, Bitmap{texImgId, qW, qH, ct, hca, cx, cy, cz, {rx, ry, rz}});
}
EXPORT uint32_t BmpAddBmp_v3(uint32_t hElement, uint32_t texImgId, float qW, float qH, int32_t ct, uint32_t hca,
                             float cx, float cy, float cz) {
    return AddBmp(hElement, Bitmap{texImgId, qW, qH, ct, hca, cx, cy, cz});
}
EXPORT uint32_t BmpAddBmp_v4(uint32_t hElement, uint32_t texImgId, float qW, float qH, int32_t ct,
                             float cx, float cy, float cz, float qx, float qy, float qz, float qw) {
    return AddBmp(hElement, Bitmap{texImgId, qW, qH, ct, 0, cx, cy, cz, {qx, qy, qz, qw}, true});
}
EXPORT uint32_t BmpAddBmp_v5(uint32_t hElement, uint32_t texImgId, float qW, float qH, int32_t ct, uint32_t hca,
                             float cx, float cy, float cz, float qx, float qy, float qz, float qw) {
    return AddBmp(hElement, Bitmap{texImgId, qW, qH, ct, hca, cx, cy, cz, {qx, qy, qz, qw}, true});
}
EXPORT uint32_t BmpAddRoundedBmp(uint32_t hElement, uint32_t texImgId, float qW, float qH, int32_t ct,
                                 float cx, float cy, float cz, int32_t cornerSeg, float cornerR) {
    if (!RoundedRuleHolds(qW, qH, cornerSeg, cornerR)) return 0;
    return AddBmp(hElement, Bitmap{texImgId, qW, qH, ct, 0, cx, cy, cz, {}, false, cornerSeg, cornerR});
}
EXPORT void BmpRemoveBmp(uint32_t hElement, uint32_t id) {
    if (Element* e = Find(hElement, kBitmap)) e->bmps.erase(id);
}
EXPORT void BmpRemoveAllBmps(uint32_t hElement) {
    if (Element* e = Find(hElement, kBitmap)) e->bmps.clear();
}
EXPORT bool BmpUpdateBmpSize(uint32_t hElement, uint32_t bmpId, float qW, float qH) {
    Bitmap* b = FindBmp(hElement, bmpId);
    if (!b) return false;
    b->qW = qW;
    b->qH = qH;
    return true;
}
EXPORT bool BmpUpdateRoundedBmpSize(uint32_t hElement, uint32_t bmpId, float qW, float qH, int32_t cornerSeg, float cornerR) {
    Bitmap* b = FindBmp(hElement, bmpId);
    if (!b || !RoundedRuleHolds(qW, qH, cornerSeg, cornerR)) return false;
    b->qW = qW;
    b->qH = qH;
    b->cornerSeg = cornerSeg;
    b->cornerR = cornerR;
    return true;
}
EXPORT void BmpMoveBmpTo(uint32_t hElement, uint32_t bmpId, float x, float y, float z) {
    if (Bitmap* b = FindBmp(hElement, bmpId)) { b->cx = x; b->cy = y; b->cz = z; }
}
EXPORT void BmpSetBmpVisible(uint32_t hElement, uint32_t bmpId, BOOL32 bVis) {
    if (Bitmap* b = FindBmp(hElement, bmpId)) b->visible = bVis != 0;
}
EXPORT bool BmpIsBmpVisible(uint32_t hElement, uint32_t bmpId) {
    Bitmap* b = FindBmp(hElement, bmpId);
    return b && b->visible;
}

// pixel helpers, in place on w * h four-byte pixels
EXPORT void BmpHelperBGRAToRGBA(uint8_t* data, uint32_t w, uint32_t h) {
    for (size_t i = 0; i < size_t(w) * h * 4; i += 4) std::swap(data[i], data[i + 2]);
}
EXPORT void BmpHelperRGBAToBGRA(uint8_t* data, uint32_t w, uint32_t h) { BmpHelperBGRAToRGBA(data, w, h); }
EXPORT void BmpHelperInvertRGBADataY(uint8_t* data, uint32_t w, uint32_t h) {
    size_t row = size_t(w) * 4;
    for (size_t r = 0; r < h / 2; ++r) std::swap_ranges(data + r * row, data + (r + 1) * row, data + (h - 1 - r) * row);
}

// station manager: properties, shared by the manager's stations
EXPORT uint32_t StnCreateProperty(uint32_t h, int32_t e, float x, float y, uint32_t hTs,
                                  uint8_t r, uint8_t g, uint8_t b, uint8_t a, const char16_t* pName) {
    Element* mgr = Find(h, kStation);
    return mgr ? Keep(mgr->props, Property{e, x, y, hTs, {r, g, b, a}, Utf16(pName)}) : 0;
}
EXPORT void StnSetPropVis(uint32_t h, uint32_t hProp, BOOL32 bVis) {
    if (Property* p = FindProp(h, hProp)) p->visible = bVis != 0;
}
EXPORT void StnSetPropTextStyle(uint32_t h, uint32_t hProp, uint32_t hTs) {
    if (Property* p = FindProp(h, hProp)) p->hTs = hTs;
}
EXPORT void StnSetPropColor(uint32_t h, uint32_t hProp, uint8_t r, uint8_t g, uint8_t b, uint8_t a) {
    if (Property* p = FindProp(h, hProp)) { p->color[0] = r; p->color[1] = g; p->color[2] = b; p->color[3] = a; }
}
EXPORT void StnSetPropSymbol(uint32_t h, uint32_t hProp, uint32_t symbolScreenRelativeTrans) {
    if (Property* p = FindProp(h, hProp)) p->symbol = symbolScreenRelativeTrans;
}
EXPORT void StnSetPropPosition(uint32_t h, uint32_t hProp, float x, float y) {
    if (Property* p = FindProp(h, hProp)) { p->x = x; p->y = y; }
}
EXPORT void StnSetPropRotation(uint32_t h, uint32_t hProp, float rot) {
    if (Property* p = FindProp(h, hProp)) p->rotation = rot;
}
EXPORT void StnSetPropScale(uint32_t h, uint32_t hProp, float x, float y) {
    if (Property* p = FindProp(h, hProp)) { p->scaleX = x; p->scaleY = y; }
}

// station manager: stations
EXPORT uint32_t StnCreateStation(uint32_t h, float x, float y, float z, const char16_t* pName, const char16_t* pDesc) {
    Element* mgr = Find(h, kStation);
    return mgr ? Keep(mgr->stations, Station{x, y, z, Utf16(pName), Utf16(pDesc)}) : 0;
}
EXPORT int32_t StnGetStationCount(uint32_t h) {
    Element* mgr = Find(h, kStation);
    return mgr ? int32_t(mgr->stations.size()) : 0;
}
EXPORT bool StnGetStationPostion(uint32_t h, uint32_t hStation, float* x, float* y, float* z) {
    Station* s = FindStation(h, hStation);
    if (!s) return false;
    *x = s->x;
    *y = s->y;
    *z = s->z;
    return true;
}
EXPORT void StnDeleteStation(uint32_t h, uint32_t hStation) {
    if (Element* mgr = Find(h, kStation)) mgr->stations.erase(hStation);
}
EXPORT void StnSetStationPropValue_sym(uint32_t h, uint32_t hStation, uint32_t hProp) {
    SetStationValue(h, hStation, hProp, std::monostate());
}
EXPORT void StnSetStationPropValue_v1(uint32_t h, uint32_t hStation, uint32_t hProp, int32_t val) {
    SetStationValue(h, hStation, hProp, val);
}
EXPORT void StnSetStationPropValue_v2(uint32_t h, uint32_t hStation, uint32_t hProp, float val) {
    SetStationValue(h, hStation, hProp, val);
}
EXPORT void StnSetStationPropValue_v3(uint32_t h, uint32_t hStation, uint32_t hProp, double val) {
    SetStationValue(h, hStation, hProp, val);
}
EXPORT void StnSetStationPropValue_v4(uint32_t h, uint32_t hStation, uint32_t hProp, const char16_t* val) {
    SetStationValue(h, hStation, hProp, Utf16(val));
}

// image list: ids are int, -1 for none
EXPORT void ImageListSetImages(uint32_t h, const uint32_t* phTi, int32_t imageCount, const float* pVtx, int32_t floatCount,
                               int32_t* pOutBmpIds, int32_t* outBmpCount) {
    Element* e = Find(h, kImageList);
    if (!e) return;
    e->images.clear();
    int32_t n = 0;
    for (int32_t i = 0; i < imageCount && 4 * i + 4 <= floatCount; ++i) {
        int32_t id = AddImage(*e, phTi[i], pVtx + 4 * i);
        if (id != -1) pOutBmpIds[n++] = id;
    }
    *outBmpCount = n;
}
EXPORT int32_t ImageListAddImage(uint32_t h, uint32_t hTi, const float* pVtx, int32_t floatCount) {
    Element* e = Find(h, kImageList);
    return e && floatCount >= 4 ? AddImage(*e, hTi, pVtx) : -1;
}
EXPORT bool ImageListRemoveImage(uint32_t h, int32_t id) {
    Element* e = Find(h, kImageList);
    return e && e->images.erase(id) > 0;
}
EXPORT void ImageListRemoveAllImages(uint32_t h) {
    if (Element* e = Find(h, kImageList)) e->images.clear();
}
