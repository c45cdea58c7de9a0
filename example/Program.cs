/*
 * Walks one pass through the painter element API as a runnable sample, printing each returned
 * handle or result to the console. A lon/lat grid and a world-flat text manager are created and
 * hung under the scene and a transform node, then styles and strings are added to the text
 * manager. Textures, bitmaps, stations and an image list follow, and the pixel helpers are run on
 * a pinned byte array. At the end each manager is emptied before it is removed, and each root is
 * detached before its element is freed.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using CSPainterElement;
using static CSPainterElement.PainterElement;

// element lifecycle and element roots
uint grid = CreateLonLatGrid();
uint text = CreateTextMgrWorldFlat();
Console.WriteLine($"grid {grid}, text manager {text}");
ElementRootAddToScene(grid, 1);
ElementRootAddToTransform(text, 2);

// text setup and styles
Console.WriteLine($"root type {TextGetRootType(text)}");
// The root type read back on the next line reflects this change, so a manager's root kind is not
// fixed by the Create call that made it.
TextChangeRootType(text, ETransformType.eTransform_WorldRelative);
Console.WriteLine($"root type changed to {TextGetRootType(text)}");
uint style = TextAddStyle(text, 10);
// TextUpdateStyle returns true here because the style id was just issued by this same manager.
Console.WriteLine($"style {style}, updated: {TextUpdateStyle(text, style, 11)}");

// text strings
uint str = TextAddString_v2(text, "雷达站", 0, style, 116.4f, 39.9f, 0, 0);
// Moves the string to the handle returned by TextAddString_v2 and changes its text, keeping the
// same style and position.
Console.WriteLine($"string {str}, updated: {TextUpdateString(text, str, "Radar", 0, style, 116.4f, 39.9f, 0, 30, 8, 2, true)}");
// String handle 0 is never issued, so this update reports false rather than creating a string.
Console.WriteLine($"update of a string not held: {TextUpdateString(text, 0, "none", 0, style, 0, 0, 0, 0, 0, 0, false)}");
TextTranslate(text, str, 1, 2, 3);

// textures
string file = Path.Combine(AppContext.BaseDirectory, "texture.rgba");
// Sixteen zero bytes are enough for BmpCreateTexImgFromFile to give a texture handle; the content
// is not checked as an image here.
File.WriteAllBytes(file, new byte[16]);
uint bmpMgr = CreateBitmapMgrScreenRelative();
uint tex = BmpCreateTexImgFromFile(file);
// BmpAddTexImage turns the global texture handle into an id owned by this bitmap manager, and
// bitmaps refer to that id, not to the texture handle.
uint texImg = BmpAddTexImage(bmpMgr, tex);
Console.WriteLine($"texture {tex}, texImgId {texImg}");

// bitmaps
uint bmp = BmpAddRoundedBmp(bmpMgr, texImg, 32, 16, EBmpCoordType.eBmpCoord_Screen, 100, 50, 0, 4, 6);
// A new bitmap starts visible, so the printout below shows false only because of this call.
BmpSetBmpVisible(bmpMgr, bmp, false);
Console.WriteLine($"bitmap {bmp}, visible: {BmpIsBmpVisible(bmpMgr, bmp)}");

// pixel helpers
byte[] px = { 1, 2, 3, 4, 5, 6, 7, 8 };
// The array is pinned so the native helpers can write through its address without the GC moving
// it.
GCHandle pin = GCHandle.Alloc(px, GCHandleType.Pinned);
Console.WriteLine($"pixels {string.Join(",", px)}");
// With width 1 and height 2 the eight bytes are two pixels; swapping bytes 0 and 2 of each turns
// 1,2,3,4,5,6,7,8 into 3,2,1,4,7,6,5,8.
BmpHelperBGRAToRGBA(pin.AddrOfPinnedObject(), 1, 2);
Console.WriteLine($"swapped {string.Join(",", px)}");
// Swapping the two one-pixel rows turns 3,2,1,4,7,6,5,8 into 7,6,5,8,3,2,1,4.
BmpHelperInvertRGBADataY(pin.AddrOfPinnedObject(), 1, 2);
Console.WriteLine($"flipped {string.Join(",", px)}");
pin.Free();

// station properties and stations
uint stnMgr = CreateStationMgr();
uint prop = StnCreateProperty(stnMgr, EPropertyValueType.ePropValue_Text, 0, 12, style, 255, 255, 0, 255, "温度");
StnSetPropColor(stnMgr, prop, 255, 0, 0, 255);
uint stn = StnCreateStation(stnMgr, 116.4f, 39.9f, 50, "北京", "station");
// The _v2 setter takes a float value; the other variants take other value types for the same
// property.
StnSetStationPropValue_v2(stnMgr, stn, prop, 21.5f);
float x = 0, y = 0, z = 0;
StnGetStationPostion(stnMgr, stn, ref x, ref y, ref z);
Console.WriteLine($"property {prop}, station {stn} at ({x}, {y}, {z}), count {StnGetStationCount(stnMgr)}");

// image list
uint list = CreateImageList();
// Two texture handles, each with four floats in the vertex array, give two images.
GCHandle texes = GCHandle.Alloc(new[] { tex, tex }, GCHandleType.Pinned);
GCHandle vtx = GCHandle.Alloc(new float[] { 16, 16, 0, 0, 16, 16, 20, 0 }, GCHandleType.Pinned);
int[] ids = new int[2];
GCHandle outIds = GCHandle.Alloc(ids, GCHandleType.Pinned);
int count = 0;
// The 2 is the texture count and the 8 is the float count; ids receives the new image ids and
// count the number actually made.
ImageListSetImages(list, texes.AddrOfPinnedObject(), 2, vtx.AddrOfPinnedObject(), 8, outIds.AddrOfPinnedObject(), ref count);
Console.WriteLine($"image list ids {string.Join(",", ids)}, count {count}");
texes.Free();
vtx.Free();
outIds.Free();

// clean up
ImageListRemoveAllImages(list);
RemoveImageList(list);
RemoveStationMgr(stnMgr);
BmpRemoveAllBmps(bmpMgr);
BmpRemoveAllTexImgs(bmpMgr);
RemoveBitmapMgr(bmpMgr);
ElementRootRemoveFromTransform(text, 2);
ElementRootRemoveFromScene(grid, 1);
TextClearStrings(text);
RemoveTextMgr(text);
RemoveLonLatGrid(grid);
