// Stand-in for PainterElementWrapper.dll, the native painter that src/PainterElement.cs calls.
// The real painter is a renderer; this stand-in draws nothing. It exports the entry points that
// PainterElement.cs declares and keeps the handles, ids and values they hand in and give back.
// A handle or id it does not hold makes a call do nothing and return 0, false or -1.
// It takes no locks: the painter is driven from one thread.
#include <cstdint>
#include <map>
#include <set>
#include <string>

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

struct Element {
    Kind kind;
    std::set<uint32_t> transformNodes, sceneNodes;
    // text manager
    int32_t rootType = 0, subTransType = 0;
    uint32_t defaultStyle = 0;
    std::map<uint32_t, uint32_t> styles; // style id -> hTs
    std::map<uint32_t, TextString> strings;
};

std::map<uint32_t, Element> g_elements;
uint32_t g_lastId = 0;

// Every handle and id comes from one counter, so none is given out twice.
uint32_t NewId() { return ++g_lastId; }

Element* Find(uint32_t h) {
    auto it = g_elements.find(h);
    return it == g_elements.end() ? nullptr : &it->second;
}

Element* Find(uint32_t h, Kind kind) {
    Element* e = Find(h);
    return e && e->kind == kind ? e : nullptr;
}

uint32_t Create(Kind kind) {
    uint32_t h = NewId();
    g_elements[h].kind = kind;
    return h;
}

uint32_t CreateText(int32_t rootType) {
    uint32_t h = Create(kText);
    g_elements[h].rootType = rootType;
    return h;
}

std::u16string Utf16(const char16_t* s) { return s ? std::u16string(s) : std::u16string(); }

uint32_t AddString(uint32_t hElement, const TextString& s) {
    Element* e = Find(hElement, kText);
    if (!e) return 0;
    uint32_t id = NewId();
    e->strings[id] = s;
    return id;
}

TextString* FindString(uint32_t hElement, uint32_t id) {
    Element* e = Find(hElement, kText);
    if (!e) return nullptr;
    auto it = e->strings.find(id);
    return it == e->strings.end() ? nullptr : &it->second;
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
    if (!e) return 0;
    uint32_t id = NewId();
    e->styles[id] = hTs;
    return id;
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
