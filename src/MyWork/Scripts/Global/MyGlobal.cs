/// <summary>
/// Holds the program's shared constants and settings in one static-only class: a mode enum, fixed
/// layer numbers, tag names, user-facing prompt texts in Chinese, version strings and the HTTP
/// endpoint addresses. There are no methods, so other code reads these fields directly. The const
/// members are fixed values, while the static string fields are set once when the class is first
/// used, and each endpoint is built by appending a path to one of two root addresses. Static
/// initializers run in declaration order, so the roots must stay above every field that uses them,
/// or those fields would be built from null.
/// </summary>
public class MyGlobal
{
    /// <summary>
    /// Tool is pinned to 0 and Game takes 1 implicitly, so a GameMode field that was never assigned
    /// reads as Tool.
    /// </summary>
    public enum GameMode
    {
        Tool = 0,
        Game,
    }

    /// <summary>
    /// No two layer values here are equal, so a check against one layer cannot match another; a new
    /// layer needs a number not used in this list.
    /// </summary>
    public const int Layer_Hall = 8;
    public const int Layer_Corrider = 9;
    public const int Layer_3DAxis = 15;
    public const int Layer_3DThing = 16;
    public const int Layer_RTShowThing = 17;
    public const int Layer_3DSelected = 18;
    /// <summary>
    /// 宴会厅和走廊的层级参数，这里有五个后期参考时控制需要
    /// </summary>
    public const int Layer_Hall_Thing1 = 21;
    /// <summary>
    /// The hall group runs 21 to 25 and the corridor group 26 to 30 with no gaps, so Thing N is the
    /// group's base plus N: corridor Thing3 is 25 + 3 = 28, hall Thing5 is 20 + 5 = 25.
    /// </summary>
    public const int Layer_Hall_Thing2 = 22;
    public const int Layer_Hall_Thing3 = 23;
    public const int Layer_Hall_Thing4 = 24;
    public const int Layer_Hall_Thing5 = 25;
    public const int Layer_Corrider_Thing1 = 26;
    public const int Layer_Corrider_Thing2 = 27;
    public const int Layer_Corrider_Thing3 = 28;
    public const int Layer_Corrider_Thing4 = 29;
    public const int Layer_Corrider_Thing5 = 30;

    /// <summary>
    /// These two values are strings, not ints, so any comparison with them is a text comparison
    /// rather than a numeric one.
    /// </summary>
    public const string lightToAllLayout = "-1";
    public const string lightNotToAllLayout = "-2";

    /// <summary>
    /// Tag and icon names are plain strings, so a lookup by them matches only when the spelling is
    /// exactly the same.
    /// </summary>
    public const string Tag_Light = "Light"; //灯光Tag
    public const string LightIcon = "LightIcon"; //灯光Icon名称
    public const string CookieLightTag = "cooklight";
    public const string hallTopTag = "hallroof"; // 宴会厅顶的标签

    /// <summary>
    /// Prompt and error texts shown to the user, kept as constants so that each message is defined
    /// in one place and changing it here changes it everywhere it is read.
    /// </summary>
    public const string thingUpdatError = "当前婚礼素材不能保存"; //婚礼素材操作保存错误信息外层
    public const string quitAppTipStr = "确定退出客户端";
    public const string revokeTipStr = "无法撤销";
    public const string recoveryTipStr = "无法恢复";
    public const string areaNodeCopyError = "区域节点无法复制、无法删除等除移动位置外的所有操作";
    public const string sampleMakeGroupError = "物件数据出错无法成组";
    public const string diffAreaMakeGroupError = "不同区域婚礼素材不能成组";
    public const string multiThingRemoveGroupError = "不是单个组合物件不能解组";
    public const string sampleRemoveGroupError = "单一素材不能解组";
    public const string prefabThingRemoveGroupError = "不能解组，必须拆分后变成组合件才可以解组";
    public const string originalSourceCopyError = "当前原始素材无法复制";
    public const string autoGeneratError = "只能对单个婚礼素材、单个组合物件进行自动生成功能";
    public const string replaceThingError = "只能对单个婚礼素材、单个组合物件进行替换";
    /// <summary>
    /// The three unsaved-change prompts are questions, answered with the yes and no labels below.
    /// </summary>
    public const string modifyOriginalSaveTip = "当前原始素材未保存，是否保存";
    public const string modifySourceSaveTip = "当前婚礼素材未保存，是否保存";
    public const string modifyCaseSaveTip = "当前婚礼方案未保存，是否保存";
    public const string yesTipStr = "是";
    public const string noTipStr = "否";
    public const string hallLoadThingErrorTip = "宴会厅中不能摆放婚礼素材和灯光，请到婚礼方案区域摆放";
    public const string shareIPhoneSaveTip = "需要先保存，才能同步到手机";
    public const string shareIPhoneModleTip = "打开婚礼方案才能同步到手机";
    public const string timeOutErrorSave = "请求超时，保存失败";
    public const string timeOutErrorLoading = "请求超时，加载失败";
    public const string modifyDrawHallSaveTip = "当前宴会厅户型未保存，请先保存";
    public const string clearCanvasTip = "是否要清理画布";
    public const string deletePointTip = "双击这里可以删除改点";
    /// <summary>
    /// Paired tips for the stage, sign-in, dessert and welcome areas: the first four say the area
    /// already exists, and the next four ask the user to add it in the 2D layout.
    /// </summary>
    public const string stageAnchorExistTip = "已存在舞台，不能再加入舞台";
    public const string signAnchorExistTip = "已存在签到区，不能再加入签到区";
    public const string foodAnchorExistTip = "已存在甜品区，不能再加入甜品区";
    public const string welcomeAnchorExistTip = "已存在迎宾区，不能再加入迎宾区";
    public const string notStageAchors = "请在2D户型中加入舞台";
    public const string notSignAchors = "请在2D户型中加入签到区";
    public const string notFoodAchors = "请在2D户型中加入甜品区";
    public const string notWelcomeAchors = "请在2D户型中加入迎宾区";
    public const string notHallLoyoutDecorateTip = "请在有2D户型的酒店尝试";
    public const string ratioSetTip = "请使用比例尺对齐临摹图一段墙，输入实际墙的长度";
    public const string alignmentTStageTip = "T台只能作为对齐参考对象";
    public const string decoLoadThingErrTip = "宴会物件编辑中不能摆放灯光";


    /// <summary>
    /// Version strings are static fields rather than const, so they can change at run time;
    /// MySettings copies APP_Version_Launcher into its own URLs when its statics are set up, so a
    /// later change here does not reach those URLs.
    /// </summary>
    public static string APP_Version_Launcher = "0.6.3";
    public static string APP_Version = "0.6.5";  //客户端软件版本
    public static string DATA_Version = "133"; //数据文件的版本

    /// <summary>
    /// Mutable global mode shared by every reader; it starts as Tool and stays so until some code
    /// assigns Game.
    /// </summary>
    public static GameMode gameMode = GameMode.Tool;

    #region HTTP 相关的URL地址

    /// <summary>
    /// Every API_ field below, except the two upload addresses, is one of these roots plus a path.
    /// The concatenation happens once during static setup, so changing a root later leaves the
    /// derived fields unchanged. Paths that end in a slash or an equals sign are prefixes: callers
    /// append an id or query value, such as a parent category id for the material lists. The
    /// raw-material add and material add addresses hold the same text.
    /// </summary>
    public static string API_RootUrl = "https://diy.meldelix.example/api/material/client/v1";
    /// <summary>
    /// The hall layout list, info and add endpoints and the case info and add endpoints use this
    /// second root; the layout delete, case list and case share endpoints use the first one.
    /// </summary>
    public static string API_RootUrl_V2 = "https://diy.meldelix.example/api/material/client/v2";
    //登录相关
    public static string API_LoginUrl = API_RootUrl + "/authorization";
    //上传：获取上传的ToKen值
    public static string API_UpTokenUrl = API_RootUrl + "/upToken";
    //软件版本地址
    public static string API_SoftVersionUrl = API_RootUrl + "/soft/version/";
    //产品的图片
    public static string API_SoftBannerUrl = API_RootUrl + "/soft/banner";
    //通用的素材列表请求地址
    public static string API_CommonListUrl = API_RootUrl + "/common/resource";


    //分类：婚礼素材原始素材的分类列表
    public static string API_ThingRawCategoryUrl = API_RootUrl + "/original/material/category";
    //分类：婚礼素材分类列表
    public static string API_ThingCategoryUrl = API_RootUrl + "/material/category";
    //分类：婚礼方案列表
    public static string API_CaseCategoryUrl = API_RootUrl + "/program/category";


    //婚礼素材原始素材列表
    public static string API_ThingRawListUrl = API_RootUrl + "/original/material?parent_category_id=";
    //婚礼素材列表
    public static string API_ThingListUrl = API_RootUrl + "/material?parent_category_id=";
    //婚礼素材原始素材的添加和修改
    public static string API_ThingSimpleAddUrl = API_RootUrl + "/material/";
    //婚礼素材的添加
    public static string API_ThingGroupAddUrl = API_RootUrl + "/material/";


    //宴会厅列表
    public static string API_HallListUrl = API_RootUrl + "/hall";
    //宴会厅户型设计列表
    public static string API_HallLayoutListUrl = API_RootUrl_V2 + "/house/type";
    //宴会厅户型设计详细信息
    public static string API_HallLayoutInfoUrl = API_RootUrl_V2 + "/house/type/";
    //宴会厅户型设计添加
    public static string API_HallLayoutAddUrl = API_RootUrl_V2 + "/house/type/";
    //宴会厅户型设计删除
    public static string API_HallLayoutDelUrl = API_RootUrl + "/house/type/";
    //宴会厅布置相关的列表请求
    public static string API_HouseThingListUrl = API_RootUrl + "/house/resource";



    //婚礼方案列表
    public static string API_CaseListUrl = API_RootUrl + "/program?category_id=";
    //婚礼方案信息请求
    public static string API_CaseInfoUrl = API_RootUrl_V2 + "/program/";
    //婚礼方案添加
    public static string API_CaseAddUrl = API_RootUrl_V2 + "/program/";
    //婚礼方案分享
    public static string API_CaseShareUrl = API_RootUrl + "/program/";


    //我的素材列表
    public static string API_ThingFavoriteListUrl = API_RootUrl + "/material/favorite";
    //素材添加删除收藏
    public static string API_ThingFavoriteAddUrl = API_RootUrl + "/material/";

    //获取找回密码验证码的
    public static string API_ThingFogetPswCodeUrl = API_RootUrl + "/phone/code";
    //检测验证码是否正确
    public static string API_ThingFogetPswCodeCheckUrl = API_RootUrl + "/phone/code/check";
    //设置新密码
    public static string API_ThingFogetPswSetUrl = API_RootUrl + "/password/forget";


    /// <summary>
    /// The upload addresses do not use either API root. Both hold the same text, so file and
    /// picture uploads go to one place unless one of them is reassigned.
    /// </summary>
    public static string API_UploadFileUrl = "http://upload.qiniup.com";
    public static string API_UploadPictureUrl = "http://upload.qiniup.com";

    //异常信息提交
    public static string API_SubmitDebugUrl = API_RootUrl + "/exception/notice";

    #endregion
}
