/*
 * Declares the managed entry points into a native painter library: every member is an extern
 * static function bound by P/Invoke to one DLL with StdCall, plus the enums that cross that
 * boundary as 32-bit integers. Native objects are identified only by uint handles. A Create*
 * function returns a handle, the Text*, Bmp*, Stn* and ImageList* groups take it as their first
 * argument, ElementRoot* attaches it to or detaches it from a node handle, and a Remove* function
 * takes it back. No EntryPoint is given, so each method name is also the exported symbol it binds
 * to, and a renamed method fails on its first call with EntryPointNotFoundException.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace CSPainterElement
{
    /// <summary>
    /// Acts only as a static container: it holds constants, enums and extern declarations and no
    /// fields, so any state lives on the native side behind the handles.
    /// </summary>
    public class PainterElement
    {
        /// <summary>
        /// The runtime looks this file up by the normal DLL search when the first extern here is
        /// called, so a missing file shows up then as DllNotFoundException rather than when the
        /// class loads.
        /// </summary>
        private const string CSPAINTER_NATIVE_DLL = "PainterElementWrapper.dll";
        /// <summary>
        /// StdCall has to match the native exports; on 32-bit x86 a mismatch corrupts the stack,
        /// while on x64 the setting is ignored because only one convention exists there.
        /// </summary>
        private const CallingConvention CALLING_CONVENTION = CallingConvention.StdCall;

        #region Painter Element
        //enums
        public enum ETransformType : int{
            /// <summary>
            /// Values follow declaration order, World 0, Screen 1, WorldFlat 2, WorldRelative 3,
            /// ScreenRelative 4, and are passed as int, so inserting or reordering members changes
            /// what the native side receives.
            /// </summary>
            eTransform_World,
            eTransform_Screen,
            eTransform_WorldFlat,
            eTransform_WorldRelative,
            eTransform_ScreenRelative
        };

        //create
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateTextMgrWorldRelative();

        /// <summary>
        /// Every Create* here returns a bare uint handle; the managed side keeps no record of it,
        /// so the caller must hold it for the later group calls and for the matching Remove*.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateTextMgrWorldFlat();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateTextMgrScreenRelative();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateBitmapMgrWorldRelative();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateBitmapMgrScreenRelative();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateLonLatGrid();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateKMGrid();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateStationMgr();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateRect();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreatePath();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateSvg();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateScaleRuler();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateImageList();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateConeRadar();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateTitle();

        //remove
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveTextMgr(uint h);

        /// <summary>
        /// One RemoveBitmapMgr serves both bitmap manager creators, just as one RemoveTextMgr
        /// serves all three text manager creators; handing a handle of the wrong kind to a Remove*
        /// call is not detected on the managed side.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveBitmapMgr(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveLonLatGrid(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveKMGrid(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveStationMgr(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveRect(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemovePath(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveSvg(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveScaleRuler(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveImageList(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveConeRadar(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveTitle(uint h);

        /// <summary>
        /// Takes the element handle first and the node handle second; both are uint, so swapping
        /// them still compiles.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void ElementRootAddToTransform(uint hElement, uint hNode);

        /// <summary>
        /// Takes the same pair of handles, in the same order, as ElementRootAddToTransform.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void ElementRootRemoveFromTransform(uint hElement, uint hNode);

        /// <summary>
        /// The scene variant has the same signature as the transform variant, so only the method
        /// name decides which native function runs.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void ElementRootAddToScene(uint hElement, uint hNode);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void ElementRootRemoveFromScene(uint hElement, uint hNode);

        #endregion

        #region Painter Element: Text Mgr
        /// <summary>
        /// rootType crosses as a 32-bit int from ETransformType; an EBmpCoordType value cast to it
        /// would map differently, for example Screen is 1 here but 3 in EBmpCoordType.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void TextChangeRootType(uint hElement, ETransformType rootType);

        /// <summary>
        /// The returned int is cast straight to ETransformType, so a native value outside 0 to 4
        /// arrives as an unnamed enum value instead of raising an error.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern ETransformType TextGetRootType(uint hElement);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void TextInitSubTransType(uint h, ETransformType strTransType);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void TextSetDefaultStyle(uint hElement, uint hTs);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint TextAddStyle(uint hElement, uint hTs);

        /// <summary>
        /// The result is marshaled as one byte (I1), matching a C++ bool; without the attribute the
        /// default is a 4-byte Win32 BOOL and the upper bytes would be read as well.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool TextUpdateStyle(uint hElement, uint id, uint hTs);

        /// <summary>
        /// Takes no string and no coordinates, only the z order and a style id; TextUpdateString is
        /// the one call here that accepts text plus full placement for an existing id.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint TextAddString_v1(uint hElement, int zIndex, uint tsId);
        
        //对于x，y，z组成的坐标，string本身中的坐标点会作为alignPoint使用
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION, CharSet = CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint TextAddString_v2(uint hElement, string wcz, int zIndex, uint tsId, float x, float y, float z, float angle);

        /// <summary>
        /// CharSet.Unicode sends wcz as a null-terminated UTF-16 pointer, so text after an embedded
        /// null character is not seen natively; compared with v2 this adds qW, qH and useWorldSize,
        /// the last passed with default 4-byte bool marshaling because it has no MarshalAs.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION, CharSet = CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint TextAddString_v3(uint hElement, string wcz, int zIndex, uint tsId, float x, float y, float z, float angle, float qW, float qH, bool useWorldSize);

        /// <summary>
        /// Takes the same fields as TextAddString_v3 plus the id to change, and returns its success
        /// flag as one byte like the other I1 results.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION, CharSet = CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool TextUpdateString(uint hElement, uint id, string wcz, int zIndex, uint tsId, float x, float y, float z, float angle, float qW, float qH, bool useWorldSize);

        /// <summary>
        /// TextClearStyle and TextClearStrings take no id, only the element handle, so neither can
        /// target a single style or string.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void TextClearStyle(uint hElement);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void TextClearStrings(uint hElement);

        /// <summary>
        /// TextTranslate, TextRotate and TextSetVisible each name their target by hElement plus id;
        /// bVis in TextSetVisible uses the default 4-byte bool marshaling.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void TextTranslate(uint hElement, uint id, float x, float y, float z);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void TextRotate(uint hElement, uint id, float angle);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void TextSetVisible(uint hElement, uint id, bool bVis);
        #endregion

        #region Painter Element: Bitmap Mgr
        /// <summary>
        /// Shares names with ETransformType but not their order: World 0, WorldFlat 1,
        /// WorldRelative 2, Screen 3, ScreenRelative 4. Keep the two apart and do not cast one to
        /// the other.
        /// </summary>
        public enum EBmpCoordType : int
        {
            eBmpCoord_World,
            eBmpCoord_WorldFlat,
            eBmpCoord_WorldRelative,
            eBmpCoord_Screen,
            eBmpCoord_ScreenRelative
        };

        /// <summary>
        /// The file path is passed as UTF-16; the uint result is the only thing the managed side
        /// gets back, and there is no failure flag apart from that value.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION, CharSet = CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint BmpCreateTexImgFromFile(string file);

        /// <summary>
        /// BmpAddTexImage, BmpRemoveTexImg and BmpRemoveAllTexImgs all act within one element
        /// handle; the uint returned here is opaque to this class.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint BmpAddTexImage(uint hElement, uint hTi);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void BmpRemoveTexImg(uint hElement, uint id);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void BmpRemoveAllTexImgs(uint hElement);

        /// <summary>
        /// All five BmpAddBmp variants start with texImgId, qW, qH and a coordinate type; v1 then
        /// takes cx, cy, cz, v3 puts an hca handle before them, v2 adds hca plus rx, ry, rz, and v4
        /// and v5 add qx, qy, qz, qw, with v5 also taking hca.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint BmpAddBmp_v1(uint hElement, uint texImgId, float qW, float qH, EBmpCoordType ct, float cx, float cy, float cz);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint BmpAddBmp_v2(uint hElement, uint texImgId, float qW, float qH, EBmpCoordType ct, uint hca, float cx, float cy, float cz, float rx, float ry, float rz);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint BmpAddBmp_v3(uint hElement, uint texImgId, float qW, float qH, EBmpCoordType ct, uint hca, float cx, float cy, float cz);

        /// <summary>
        /// qW near the start and qw at the end are different parameters; since both are float,
        /// swapping them compiles and only changes what the native side receives.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint BmpAddBmp_v4(uint hElement, uint texImgId, float qW, float qH, EBmpCoordType ct, float cx, float cy, float cz, float qx, float qy, float qz, float qw);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint BmpAddBmp_v5(uint hElement, uint texImgId, float qW, float qH, EBmpCoordType ct, uint hca, float cx, float cy, float cz, float qx, float qy, float qz, float qw);

        /// <summary>
        /// CornerSeg：Corner上的切片数量 >=1 ， 当系数为1时相当于矩形<br/>
        /// CornerR：圆角半径 大于等于0.且不得大于qW*0.5和qH*0.5的最小值
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint BmpAddRoundedBmp(uint hElement, uint texImgId, float qW, float qH, EBmpCoordType ct, float cx, float cy, float cz, int cornerSeg, float cornerR);

        /// <summary>
        /// BmpRemoveBmp and BmpRemoveAllBmps are separate from BmpRemoveTexImg and
        /// BmpRemoveAllTexImgs; neither pair names the other in its arguments.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void BmpRemoveBmp(uint hElement, uint id);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void BmpRemoveAllBmps(uint hElement);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool BmpUpdateBmpSize(uint hElement, uint bmpId, float qW, float qH);

        /// <summary>
        /// Takes the same cornerSeg and cornerR pair as BmpAddRoundedBmp; with qW 100 and qH 40,
        /// the limit documented on the add call allows cornerR from 0 up to 20, and cornerSeg 1
        /// gives square corners.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool BmpUpdateRoundedBmpSize(uint hElement, uint bmpId, float qW, float qH, int cornerSeg, float cornerR);
        /// <summary>
        /// x, y and z are plain floats by value; nothing is returned, so the call gives no sign
        /// whether bmpId existed.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void BmpMoveBmpTo(uint hElement, uint bmpId, float x, float y, float z);

        /// <summary>
        /// bVis goes out with default 4-byte bool marshaling, while BmpIsBmpVisible reads its
        /// result back as one byte, so the two directions are marshaled differently.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void BmpSetBmpVisible(uint hElement, uint bmpId, bool bVis);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool BmpIsBmpVisible(uint hElement, uint bmpId);

        /// <summary>
        /// data is passed as a raw pointer that the marshaler neither copies nor pins, so the
        /// caller must keep the buffer at a fixed address, for example from Marshal.AllocHGlobal or
        /// a pinned GCHandle, for the whole call; w and h give its width and height.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void BmpHelperBGRAToRGBA(IntPtr data, uint w, uint h);

        /// <summary>
        /// Takes the same pointer, width and height arguments as BmpHelperBGRAToRGBA, with the same
        /// pinning rule for data.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void BmpHelperRGBAToBGRA(IntPtr data, uint w, uint h);

        /// <summary>
        /// Also receives only a pointer and the width and height, so the native side cannot check
        /// the buffer's real length against them.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void BmpHelperInvertRGBADataY(IntPtr data, uint w, uint h);

        /// <summary>
        /// Like BmpCreateTexImgFromFile it takes a UTF-16 path and returns a uint, but it takes no
        /// element handle, so its result is not tied to a bitmap manager by this call.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION, CharSet = CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint BmpHelperLoadTextureImage(string file);

        #endregion

        #region Painter Element: Station Manager

        /// <summary>
        /// Has no explicit base type, so it defaults to int like the other enums: Text is 0 and
        /// Symbol is 1.
        /// </summary>
        public enum EPropertyValueType
        {
            ePropValue_Text,
            ePropValue_Symbol
        };

        /// <summary>
        /// Colour crosses as four separate bytes r, g, b, a rather than one packed value, and pName
        /// as UTF-16; the uint result is what the StnSetProp* calls take as hProp.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION, CharSet = CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint StnCreateProperty(uint h, EPropertyValueType e, float x, float y, uint hTs, byte r, byte g, byte b, byte a, string pName);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetPropVis(uint h, uint hProp, bool bVis);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetPropTextStyle(uint h, uint hProp, uint hTs);

        /// <summary>
        /// Takes the colour as four bytes in the same r, g, b, a order as StnCreateProperty.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetPropColor(uint h, uint hProp, byte r, byte g, byte b, byte a);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetPropSymbol(uint h, uint hProp, uint symbolScreenRelativeTrans);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetPropPosition(uint h, uint hProp, float x, float y);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetPropRotation(uint h, uint hProp, float rot);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetPropScale(uint h, uint hProp, float x, float y);

        /// <summary>
        /// Name and description are both marshaled as UTF-16; the uint result is what
        /// StnGetStationPostion, StnDeleteStation and the StnSetStationPropValue_* calls take as
        /// hStation.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION, CharSet =CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint StnCreateStation(uint h, float x, float y, float z, string pName, string pDesc);

        /// <summary>
        /// Returns int, unlike the uint handles elsewhere; no function here takes a station index,
        /// so the count cannot be turned into station handles through this class.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int StnGetStationCount(uint h);

        /// <summary>
        /// x, y and z are passed by ref, so C# requires them to be assigned before the call; the
        /// native side writes through those references, and the bool result comes back as one byte.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool StnGetStationPostion(uint h, uint hStation, ref float x, ref float y, ref float z);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnDeleteStation(uint h, uint hStation);

        /// <summary>
        /// _sym takes only the property handle; _v1 to _v4 bind separate exports named after each
        /// method and carry an int, float, double or UTF-16 string, so the suffix, not overload
        /// resolution, chooses the native function.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetStationPropValue_sym(uint h, uint hStation, uint hProp);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetStationPropValue_v1(uint h, uint hStation, uint hProp, int val);

        /// <summary>
        /// StnSetStationPropValue_v2(h, s, p, 3) compiles and sends 3.0f, because int converts
        /// implicitly to float; the type that reaches the native side is set by the chosen method,
        /// not by the argument.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetStationPropValue_v2(uint h, uint hStation, uint hProp, float val);

        /// <summary>
        /// val is passed as an 8-byte double, so _v2 and _v3 differ in width even for the same
        /// number.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetStationPropValue_v3(uint h, uint hStation, uint hProp, double val);

        /// <summary>
        /// With CharSet.Unicode a null val is passed as a null pointer, and any other string as a
        /// null-terminated UTF-16 copy.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION, CharSet = CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void StnSetStationPropValue_v4(uint h, uint hStation, uint hProp, string val);

        #endregion

        #region Image list
        /// <summary>设置image list左边，可以一致覆盖。参数很多先不开放。</summary>
        /// <param name="h">image list的句柄</param>
        /// <param name="pOutBmpIds">bmp的句柄数组</param>
        /// <param name="pVtx">用float数组表达，每四个float定义一个三维空间中的点，坐标顺序为qW、qH、x、y。qW、qH表达了bmp在local space下的局部坐标，而x、y是这个坐标系的原点。</param>
        /// <param name="outBmpCount">返回pOutBmpIds的size</param>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void ImageListSetImages(uint h, IntPtr phTi, int imageCount, IntPtr pVtx, int floatCount, IntPtr pOutBmpIds, ref int outBmpCount);

        /// <summary>
        /// pVtx and floatCount use the layout described for ImageListSetImages; floatCount counts
        /// floats, not points, so two four-float points are passed as 8, and the buffer behind pVtx
        /// must stay pinned for the call.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern int ImageListAddImage(uint h, uint hTi, IntPtr pVtx, int floatCount);

        /// <summary>
        /// Takes an int id, matching the int that ImageListAddImage returns, while the other groups
        /// use uint ids; the result is a one-byte bool.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ImageListRemoveImage(uint h, int id);

        /// <summary>
        /// Takes only the list handle and returns nothing, so it gives no count of what was
        /// removed.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void ImageListRemoveAllImages(uint h);

        #endregion
    }
}
