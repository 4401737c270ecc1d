/*
 * Lays out a rectangular ceiling of Length by Width out of inactive template objects by cloning
 * them under this transform. CreateSkyTemplate first removes every child whose name ends in
 * "(Clone)", then switches the templates on, and places main panels according to SortTyle. It then
 * calls AllEdgeCreate to fill the margin left around those panels and CreateEdgeSpace to add a
 * border outside the rectangle, and finally switches the templates off again. AllEdgeCreate builds
 * up to eight CreateEdgeTemplate groups, each filled with the largest SecondaryCeil that fits, and
 * falls back to decoration or fill strips when none fits. SplicingStyleTemplate builds the
 * decorative strips placed between panels, and ChangeFillMaterialTexture rescales material tiling
 * on stretched fill pieces.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 天花板挂载自动填充脚本
/// </summary>
[AddComponentMenu("Effects/MultiSkyProperty")]
public class MultiSkyProperty : MonoBehaviour
{
    /// <summary>
    /// Along local x. Clones are laid out from the component's localPosition toward +x for Length
    /// and toward -z for Width.
    /// </summary>
    public float Length;//天花板总长度
    public float Width;//天花板总宽度

    /// <summary>
    /// 计算自身大小，高度为1米的正方形
    /// </summary>
    [Header("主天花板")]
    public GameObject MainCeilingObj;

    /// <summary>
    /// Footprint of one main panel along x. It sets the grid pitch in every SortTyle branch and the
    /// fit test against Length.
    /// </summary>
    public float MainLength;//模板长度值
    /// <summary>
    /// Footprint of one main panel along z. SquareTiling and Only use it for the row pitch and fit
    /// test; TwoTiling compares it with Width to centre its single row.
    /// </summary>
    public float MainWidth;//模板宽度值

    /// <summary>
    /// 天花板装饰填充
    /// </summary>
    [Header("天花板装饰填充, 可以不存在")]
    public GameObject StyleFillObj;
    /// <summary>
    /// Decoration is used in SquareTiling, TwoTiling and CreateEdgeTemplate only when both
    /// StyleFillObj and StyleEndFillObj are set. The Only mode tests just StyleFillObj when
    /// choosing the isStyle flag.
    /// </summary>
    [Header("该对象必须和上面对象同时存在")]
    public GameObject StyleEndFillObj;
    /// <summary>
    /// Reduced by space_off, this becomes the gap between decorated panels (style_space /
    /// fixSpace). Example: 0.204 gives a gap of 0.2.
    /// </summary>
    [Header("装饰填充的固定宽度")]
    public float StyleFillWidth;


    /// <summary>
    /// 天花板填充
    /// </summary>
    [Header("天花板缩放填充")]
    public GameObject FillObj;

    /// <summary>
    /// Picks the branch in CalculateSkyBoard. SquareTiling fills a grid in both directions,
    /// TwoTiling places one row along Length centred in Width, and Only places one centred panel.
    /// Only has the value 0, so a default value of this enum is Only, while SortTyle itself starts
    /// as SquareTiling.
    /// </summary>
    public enum CeilingSortTyle 
    {
        //----------------------
        //{1}{111}{1}
        //{1}{   }{1}
        //{1}{111}{1}
        /// <summary>
        /// 正方形平铺，四周要是加边框， 有例外情况：在主纹理没有一块的情况是直接平铺使用，主要使用场景在电梯厅或者自定义单块电梯厅的情况
        /// </summary>
        SquareTiling = 1,
        //----------------------
        //{111}
        //{   }
        //{111}
        /// <summary>
        /// 二方连续
        /// </summary>
        TwoTiling = 2,
        //----------------------
        /// <summary>
        /// 单独
        /// </summary>
        Only = 0
    };
    /// <summary>
    /// Any value outside the three named cases reaches the default branch: nothing is placed, but
    /// the templates are still switched off afterwards.
    /// </summary>
    [Header("主天花板摆放方式")]
    public CeilingSortTyle SortTyle = CeilingSortTyle.SquareTiling;
    /// <summary>
    /// 主板的左右两侧副板
    /// </summary>

    [Header("副天花板, 尺寸大到小，并且所有Obj都要关联对象")]
    [SerializeField]
    public List<SecondaryCeil> CeilList = new List<SecondaryCeil>();

    /// <summary>
    /// Shared offset of 0.004. It is subtracted from StyleFillWidth to get the decorated gap and
    /// added to the depth of stretched fill strips. A centred fill strip therefore reaches 0.002
    /// past each side of the space it covers; for example, an edge of 0.2 gets a strip 0.204 deep.
    /// </summary>
    float space_off = 0.004f;

    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 创建天花板模板
    /// </summary>
    public void CreateSkyTemplate(float edgeSpace = 0.2f)
    {
        // Entry point; every call rebuilds the layout from scratch, because CalculateSkyBoard
        // clears earlier clones first. edgeSpace sets the border width added outside Length by
        // Width; 0.2 is used when no value is given.
        this.CalculateSkyBoard(this, edgeSpace);
    }
    /// <summary>
    /// 判断CeilList是否齐全
    /// </summary>
    /// <returns></returns>
    bool IsFullCeilList(List<SecondaryCeil> ceils)
    {
        // A null or empty list fails the check, so CalculateSkyBoard only logs a warning.
        // CreateEdgeTemplate later reads CeilList[0] without its own check and depends on this.
        if (ceils == null || ceils.Count < 1)
        {
            return false;
        }
        for (int i = 0; i < ceils.Count; i++)
        {

            // A single entry without a CeilingObj rejects the whole list, since any entry may be
            // picked as the edge template and cloned.
            if (ceils[i].CeilingObj == null)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 改变材质纹理的缩放属性
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="orgSacle"></param>
    /// <param name="scale_xz"></param>
    void ChangeFillMaterialTexture(Transform trans, Vector2 orgSacle, Vector2 scale_xz)
    {
        // Searches child renderers too, so a fill prefab whose mesh is on a child object is still
        // rescaled.
        var mats = trans.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < mats.Length; i++)
        {
            for (int j = 0; j < mats[i].materials.Length; j++)
            {
                var mat = mats[i].materials[j];
                // Only materials with the Use_Detail keyword enabled are changed; all others keep
                // their tiling when the object is stretched.
                if (mat.IsKeywordEnabled("Use_Detail"))
                {
                    var uv = mat.GetVector("_Tiling");
                    // Turns the current tiling into tiling per unit of scale: with _Tiling (2,2)
                    // and an original x/z scale of (1,1), stretching to (3,0.5) gives (6,1). A
                    // zero in orgSacle makes this a float division by zero. The z and w components
                    // are carried over unchanged.
                    var X = new Vector2(uv.x / orgSacle.x, uv.y / orgSacle.y);
                    mat.SetVector("_Tiling", new Vector4(X.x * scale_xz.x, X.y * scale_xz.y, uv.z, uv.w));
                }
            }
        }
    }
    /// <summary>
    ///  计算天花板大小
    /// </summary>
    /// <param name="multiSky"></param>
    void CalculateSkyBoard(MultiSkyProperty multiSky, float edgeSpace = 0.2f)
    {
        if (multiSky != null)
        {
            // Removes the clones of any earlier run before placing new ones. Without this,
            // repeated calls would stack duplicate panels.
            ClearCloneObj(multiSky.transform);

            // The main panel, a complete CeilList and FillObj are all cloned by the code below, so
            // layout only proceeds when all three are present.
            if (multiSky.MainCeilingObj != null && IsFullCeilList(multiSky.CeilList) && multiSky.FillObj != null)
            {
                // Instantiate copies the active state of its source, so the templates are switched
                // on here for the clones to come out active. They are switched off again once the
                // switch ends.
                multiSky.MainCeilingObj.SetActive(true);
                for (int i = 0; i < multiSky.CeilList.Count; i++)
                {
                    multiSky.CeilList[i].CeilingObj.SetActive(true);
                }
                multiSky.FillObj.SetActive(true);

                switch (multiSky.SortTyle)
                {
                    case CeilingSortTyle.SquareTiling:
                        if (multiSky.StyleFillObj != null && multiSky.StyleEndFillObj != null)
                        {
                            //开启装饰
                            multiSky.StyleFillObj.SetActive(true);
                            multiSky.StyleEndFillObj.SetActive(true);
                            // Decorated grid: panels sit style_space apart, and the decorative
                            // strips fill those gaps.
                            float length = multiSky.Length;
                            float width = multiSky.Width;
                            // Example: StyleFillWidth 0.204 gives style_space 0.2. With MainLength
                            // 2 this makes a pitch of 2.2.
                            float style_space = multiSky.StyleFillWidth - space_off;//除去装饰的掠过的尺寸
                            float style_length = multiSky.MainLength + style_space;
                            float style_width = multiSky.MainWidth + style_space;
                            // Counts whole pitches. With Length 10 and a pitch of 2.2, col is 4.
                            int col = (int)(length / style_length);
                            int row = (int)(width / style_width);
                            // Adding style_space back accounts for there being one gap fewer than
                            // panels. Example: 4 panels of 2 plus 3 gaps of 0.2 take 8.6, so
                            // x_space = (10 - 8.8 + 0.2) / 2 = 0.7 on each side.
                            float x_space = (length - col * style_length + style_space) * 0.5f;
                            float y_space = (width - row * style_width + style_space) * 0.5f;

                            // If either side is no longer than one pitch, no panel is placed. Each
                            // margin is then set to half the side, so AllEdgeCreate covers the
                            // whole area with its four corner groups, and the strip groups are
                            // skipped because their size comes out zero.
                            bool col_isFit = true;
                            bool row_isFit = true;
                            //跳出机制
                            if (length <= style_length)
                            {
                                x_space = length * 0.5f;
                                y_space = width * 0.5f;
                                col_isFit = false;
                            }
                            if (width <= style_width)
                            {
                                x_space = length * 0.5f;
                                y_space = width * 0.5f;
                                row_isFit = false;
                            }
                            if (col_isFit && row_isFit)
                            {
                                // Starts from the component's own localPosition as origin; the
                                // first row's centre is moved down by half a panel plus the top
                                // margin.
                                Vector3 multi_sky = multiSky.transform.localPosition;
                                //修正从上面开始拼接
                                multi_sky.z -= (multiSky.MainWidth * 0.5f + y_space);
                                for (int i = 0; i < row; i++)
                                {
                                    // Reset on every row to the left margin plus half a panel,
                                    // which is the centre of the first column.
                                    multi_sky.x = multiSky.transform.localPosition.x + (multiSky.MainLength * 0.5f + x_space);
                                    for (int j = 0; j < col; j++)
                                    {
                                        GameObject mainObj = GameObject.Instantiate(multiSky.MainCeilingObj);
                                        mainObj.transform.SetParent(multiSky.transform);
                                        mainObj.transform.localPosition = multi_sky;
                                        //装饰拼接列
                                        if (i < row - 1)
                                        {
                                            // Every row except the last gets a horizontal
                                            // decorative strip, centred below each panel by half a
                                            // panel plus half a gap. A null result (MainLength
                                            // shorter than the gap) places nothing.
                                            var styleObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, multiSky.MainLength, style_space);
                                            if (styleObj)
                                            {
                                                styleObj.transform.SetParent(multiSky.transform);
                                                styleObj.transform.localPosition = multi_sky + new Vector3(0, 0, -(multiSky.MainWidth + style_space) * 0.5f);
                                            }
                                            //装饰拼接行
                                            if (j < col - 1)
                                            {
                                                // Where a horizontal gap crosses a vertical gap, a
                                                // single end piece is placed at the crossing point.
                                                // This is only done when neither the last row nor
                                                // the last column is involved.
                                                GameObject end_tran = GameObject.Instantiate(multiSky.StyleEndFillObj);
                                                end_tran.transform.SetParent(multiSky.transform);
                                                end_tran.transform.localPosition = multi_sky + new Vector3((multiSky.MainLength + style_space) * 0.5f, 0, -(multiSky.MainWidth + style_space) * 0.5f);
                                            }
                                        }
                                        if (j < col - 1)
                                        {
                                            // The vertical strip runs along MainWidth, so it is
                                            // built along local x and turned 90° about y to lie
                                            // along z. It is then placed in the gap to the right
                                            // of the panel.
                                            var style_tran = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, multiSky.MainWidth, style_space);
                                            if (style_tran)
                                            {
                                                style_tran.transform.SetParent(multiSky.transform);
                                                style_tran.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                                style_tran.transform.localPosition = multi_sky + new Vector3((multiSky.MainLength + style_space) * 0.5f, 0, 0);
                                            }
                                        }
                                        // Steps by the full pitch (panel plus gap); the row step
                                        // below uses style_width in the same way.
                                        multi_sky.x += style_length;
                                    }
                                    multi_sky.z -= style_width;
                                }
                            }
                            // Passes isStyle false, so edge groups use plain pitches without
                            // decorative gaps. Because both style templates are set,
                            // CreateEdgeTemplate can still fall back to decorative strips when no
                            // SecondaryCeil fits.
                            AllEdgeCreate(x_space, y_space, multiSky, false);

                            //关闭装饰
                            multiSky.StyleFillObj.SetActive(false);
                            // Hides the style templates again after they have served as clone
                            // sources.
                            multiSky.StyleEndFillObj.SetActive(false);
                        }
                        else
                        {
                            float length = multiSky.Length;
                            float width = multiSky.Width;
                            float main_length = multiSky.MainLength;
                            float main_width = multiSky.MainWidth;
                            // Plain grid: panels touch. Example: Length 10 with MainLength 3 gives
                            // col 3 and x_space (10 - 9) / 2 = 0.5.
                            int col = (int)(length / main_length);
                            int row = (int)(width / main_width);
                            float x_space = (length - col * main_length) * 0.5f;
                            float y_space = (width - row * main_width) * 0.5f;

                            // The fit test here is strictly less-than the panel size, so a side
                            // exactly one panel long still gets one panel with zero margin. The
                            // decorated branch uses less-than-or-equal instead.
                            bool col_isFit = true;
                            bool row_isFit = true;
                            //跳出机制
                            if (length < multiSky.MainLength)
                            {
                                x_space = length * 0.5f;
                                y_space = width * 0.5f;
                                col_isFit = false;
                            }
                            if (width < multiSky.MainWidth)
                            {
                                x_space = length * 0.5f;
                                y_space = width * 0.5f;
                                row_isFit = false;
                            }
                            if (col_isFit && row_isFit)
                            {
                                Vector3 multi_sky = multiSky.transform.localPosition;
                                //修正从上面开始拼接
                                multi_sky.z -= (multiSky.MainWidth * 0.5f + y_space);
                                for (int i = 0; i < row; i++)
                                {
                                    multi_sky.x = multiSky.transform.localPosition.x + (multiSky.MainLength * 0.5f + x_space);
                                    for (int j = 0; j < col; j++)
                                    {
                                        GameObject mainObj = GameObject.Instantiate(multiSky.MainCeilingObj);
                                        mainObj.transform.SetParent(multiSky.transform);
                                        mainObj.transform.localPosition = multi_sky;

                                        multi_sky.x += main_length;
                                    }
                                    multi_sky.z -= main_width;
                                }
                            }
                            // After either branch, CreateEdgeSpace adds the border of width
                            // edgeSpace outside the Length by Width rectangle.
                            AllEdgeCreate(x_space, y_space, multiSky, false);
                        }
                        //装饰拼接
                        CreateEdgeSpace(edgeSpace, multiSky);
                        break;
                    case CeilingSortTyle.TwoTiling:
                        if (multiSky.StyleFillObj != null && multiSky.StyleEndFillObj != null)
                        {
                            //开启装饰
                            multiSky.StyleFillObj.SetActive(true);
                            multiSky.StyleEndFillObj.SetActive(true);
                            float length = multiSky.Length;
                            float width = multiSky.Width;
                            float style_space = multiSky.StyleFillWidth - space_off;//除去装饰的掠过的尺寸
                            float style_length = multiSky.MainLength + style_space;
                            // Only columns are counted; the single row is centred in Width. col
                            // can be 0, in which case the loop below places no panel.
                            int col = (int)(length / style_length);
                            float x_space = (length - col * style_length + style_space) * 0.5f;
                            // Half the width left over beside the one row. A negative value means
                            // the panel is wider than the ceiling, which triggers the fallback
                            // below.
                            float y_space = (width - multiSky.MainWidth) * 0.5f;

                            bool isfit = true;
                            // When the panel does not fit across Width, no panel is placed.
                            // Half-size margins let AllEdgeCreate cover the whole area with its
                            // corner groups.
                            if (y_space < 0)
                            {
                                x_space = length * 0.5f;
                                y_space = width * 0.5f;
                                isfit = false;
                            }
                            if (isfit)
                            {
                                Vector3 multi_sky = multiSky.transform.localPosition;
                                // The first panel's centre is at the left margin plus half a
                                // panel, and the row is centred vertically at -Width/2.
                                multi_sky.x += multiSky.MainLength * 0.5f + x_space;
                                multi_sky.z -= width * 0.5f;

                                for (int i = 0; i < col; i++)
                                {
                                    GameObject mainObj = GameObject.Instantiate(multiSky.MainCeilingObj);
                                    mainObj.transform.SetParent(multiSky.transform);
                                    mainObj.transform.localPosition = multi_sky;
                                    // Only vertical decorative strips are placed between
                                    // neighbouring panels in this mode; there are no horizontal
                                    // gaps because there is a single row.
                                    if (i < col - 1)
                                    {
                                        //拼接上下强强相连的装饰块
                                        var styleObj = SplicingStyleTemplate(multiSky.StyleFillObj, multiSky.StyleEndFillObj, multiSky.FillObj, multiSky.MainWidth, style_space);
                                        if (styleObj)
                                        {
                                            styleObj.transform.SetParent(multiSky.transform);
                                            styleObj.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                            styleObj.transform.localPosition = multi_sky + new Vector3((multiSky.MainLength + style_space) * 0.5f, 0, 0);
                                        }
                                    }
                                    multi_sky.x += style_length;
                                }
                            }
                            // Passes isStyle true here, unlike SquareTiling, so edge groups in
                            // this mode use the decorated pitch and decorations.
                            AllEdgeCreate(x_space, y_space, multiSky, true);

                            //关闭装饰
                            multiSky.StyleFillObj.SetActive(false);
                            multiSky.StyleEndFillObj.SetActive(false);
                        }
                        else
                        {
                            float length = multiSky.Length;
                            float width = multiSky.Width;
                            float main_length = multiSky.MainLength;
                            int col = (int)(length / main_length);
                            float x_space = (length - col * main_length) * 0.5f;
                            float y_space = (width - multiSky.MainWidth) * 0.5f;

                            bool isfit = true;
                            if (y_space < 0)
                            {
                                x_space = length * 0.5f;
                                y_space = width * 0.5f;
                                isfit = false;
                            }

                            if (isfit)
                            {
                                Vector3 multi_sky = multiSky.transform.localPosition;
                                multi_sky.x += multiSky.MainLength * 0.5f + x_space;
                                multi_sky.z -= width * 0.5f;

                                for (int i = 0; i < col; i++)
                                {
                                    GameObject mainObj = GameObject.Instantiate(multiSky.MainCeilingObj);
                                    mainObj.transform.SetParent(multiSky.transform);
                                    mainObj.transform.localPosition = multi_sky;

                                    multi_sky.x += main_length;
                                }
                            }

                            // Undecorated TwoTiling: panels touch along x, and the margins go to
                            // plain edge groups.
                            AllEdgeCreate(x_space, y_space, multiSky, false);
                        }
                        //装饰拼接
                        CreateEdgeSpace(edgeSpace, multiSky);
                        break;
                    case CeilingSortTyle.Only:
                        float length1 = multiSky.Length;
                        float width1 = multiSky.Width;
                        float main_length1 = multiSky.MainLength;
                        float main_width1 = multiSky.MainWidth;

                        // Example: Length 4, Width 3, panel 2 by 2 gives margins of 1 and 0.5. If
                        // either margin is negative, both become half the side and no panel is
                        // placed.
                        float x_space1 = (length1 - main_length1) * 0.5f;
                        float y_space1 = (width1 - main_width1) * 0.5f;
                        bool isfit1 = true;
                        bool isfit2 = true;
                        if (x_space1 < 0)
                        {
                            x_space1 = length1 * 0.5f;
                            y_space1 = width1 * 0.5f;
                            isfit1 = false;
                        }
                        if (y_space1 < 0)
                        {
                            x_space1 = length1 * 0.5f;
                            y_space1 = width1 * 0.5f;
                            isfit2 = false;
                        }
                        // The single panel is centred at (Length/2, -Width/2) from the origin.
                        if (isfit1 && isfit2)
                        {
                            Vector3 multi_sky = multiSky.transform.localPosition;
                            multi_sky.z -= width1 * 0.5f;
                            multi_sky.x += length1 * 0.5f;
                            GameObject mainObj = GameObject.Instantiate(multiSky.MainCeilingObj);
                            mainObj.transform.SetParent(multiSky.transform);
                            mainObj.transform.localPosition = multi_sky;
                        }
                        // Decorated edge groups are requested when StyleFillObj alone is set.
                        // CreateEdgeTemplate still adds decorations only if StyleEndFillObj is set
                        // too.
                        if (multiSky.StyleFillObj != null)
                        {
                            AllEdgeCreate(x_space1, y_space1, multiSky, true);
                        }
                        else
                        {
                            AllEdgeCreate(x_space1, y_space1, multiSky, false);
                        }
                        CreateEdgeSpace(edgeSpace, multiSky);
                        break;

                    default:
                        break;
                }
                // Returns every template to inactive after cloning, including in the default case
                // where nothing was placed.
                multiSky.MainCeilingObj.SetActive(false);
                for (int i = 0; i < multiSky.CeilList.Count; i++)
                {
                    multiSky.CeilList[i].CeilingObj.SetActive(false);
                }
                multiSky.FillObj.SetActive(false);
            }
            else
            {
                // Reached when MainCeilingObj or FillObj is missing, or CeilList is empty or has
                // an entry without an object; no clones are created and earlier ones are already
                // cleared.
                Debug.LogWarning("不存在排列主要元素");
            }
        }
        else
        {
            Debug.LogWarning("不存在计算元素");
        }
    }
    /// <summary>
    /// 拼接装饰样板
    /// </summary>
    /// <param name="styleFill"></param>
    /// <param name="styleEndFill"></param>
    /// <param name="fill"></param>
    /// <param name="length"></param>
    /// <param name="fixSpace"></param>
    Transform SplicingStyleTemplate(GameObject styleFill, GameObject styleEndFill, GameObject fill, float length, float fixSpace)
    {
        // Builds a strip of total span length along local x, centred on its node. The middle part
        // is len long and there is an end piece of fixSpace at each end. Example: length 2 with
        // fixSpace 0.2 gives len 1.6.
        float len = length - fixSpace * 2;
        if (len > 0)
        {
            // The "(Clone)" suffix lets ClearCloneObj remove this node on the next rebuild. It is
            // created at the scene root and left for the caller to parent and place.
            GameObject styleObj = new GameObject("StyleFillNode(Clone)");
            styleObj.transform.localPosition = Vector3.zero;

            GameObject fill_tran = GameObject.Instantiate(styleFill);
            fill_tran.transform.SetParent(styleObj.transform);
            // If the decoration carries a LayoutDecProperty, its Height is set to len before
            // ComputePut runs. The piece is then placed at -len/2 rather than centred, unlike the
            // scaled path below.
            var propDec = fill_tran.GetComponent<LayoutDecProperty>();
            if (propDec)
            {
                propDec.Height = len;
                propDec.ComputePut();
                fill_tran.transform.localPosition = new Vector3(-len * 0.5f, 0, 0);
            }
            else
            {
                // Without that component, the decoration is stretched along x to len and centred;
                // its y and z scale are left as they were.
                fill_tran.transform.localScale = new Vector3(len, fill_tran.transform.localScale.y, fill_tran.transform.localScale.z);
                fill_tran.transform.localPosition = Vector3.zero;
            }


            GameObject end_tran_0 = GameObject.Instantiate(styleEndFill);
            end_tran_0.transform.SetParent(styleObj.transform);
            // End pieces are centred at ±(len + fixSpace)/2: ±0.9 in the 2 and 0.2 example. Each
            // covers 0.8 to 1.0 from the centre, so the strip spans exactly -1 to 1.
            end_tran_0.transform.localPosition = new Vector3(-(len + fixSpace) * 0.5f, 0, 0);

            GameObject end_tran_1 = GameObject.Instantiate(styleEndFill);
            end_tran_1.transform.SetParent(styleObj.transform);
            end_tran_1.transform.localPosition = new Vector3((len + fixSpace) * 0.5f, 0, 0);

            return styleObj.transform;
        }
        else
        {
            // For a span between fixSpace and 2·fixSpace, one end piece sits in the centre with a
            // stretched fill piece on each side. Example: length 0.3 with fixSpace 0.2 gives
            // open_len 0.05, with fills centred at ±0.125 reaching out to ±0.15.
            if (length >= fixSpace)
            {
                float open_len = (length - fixSpace) * 0.5f;
                GameObject styleObj = new GameObject("StyleFillNode(Clone)");
                styleObj.transform.localPosition = Vector3.zero;

                GameObject end_tran_0 = GameObject.Instantiate(styleEndFill);
                end_tran_0.transform.SetParent(styleObj.transform);
                end_tran_0.transform.localPosition = new Vector3(0, 0, 0);

                GameObject fill_tran_0 = GameObject.Instantiate(fill);
                fill_tran_0.transform.SetParent(styleObj.transform);
                // Records the clone's x/z scale before stretching, so ChangeFillMaterialTexture
                // can turn its tiling into tiling per unit of scale.
                var orgsize = new Vector2(fill_tran_0.transform.localScale.x, fill_tran_0.transform.localScale.z);
                fill_tran_0.transform.localScale = new Vector3(open_len, 1, fixSpace + space_off);
                ChangeFillMaterialTexture(fill_tran_0.transform, orgsize, new Vector2(open_len, fixSpace + space_off));
                fill_tran_0.transform.localPosition = new Vector3(-(open_len + fixSpace) * 0.5f, 0, 0);

                GameObject fill_tran_1 = GameObject.Instantiate(fill);
                fill_tran_1.transform.SetParent(styleObj.transform);
                var orgsize2 = new Vector2(fill_tran_1.transform.localScale.x, fill_tran_1.transform.localScale.z);
                fill_tran_1.transform.localScale = new Vector3(open_len, 1, fixSpace + space_off);
                ChangeFillMaterialTexture(fill_tran_1.transform, orgsize2, new Vector2(open_len, fixSpace + space_off));
                fill_tran_1.transform.localPosition = new Vector3((open_len + fixSpace) * 0.5f, 0, 0);

                return styleObj.transform;
            }

        }
        // A span shorter than fixSpace gets no strip. Callers either place nothing or substitute a
        // plain stretched fill.
        return null;
    }

    /// <summary>
    /// 创建天花板边框留空区域
    /// </summary>
    /// <param name="edgeSpace"></param>
    /// <param name="multiSky"></param>
    void CreateEdgeSpace(float edgeSpace, MultiSkyProperty multiSky)
    {
        //初始位置为多板左下角位置
        Vector3 multi_sky = multiSky.transform.localPosition;
        //边空区域
        float add_half_length = multiSky.Length + edgeSpace * 2;
        // These hold the ceiling size plus the border on both sides; the side strips use the width
        // version so they also cover the four outer corners.
        float add_half_width = multiSky.Width + edgeSpace * 2;
        // Left border: edgeSpace deep (+space_off) and Width + 2·edgeSpace long, centred half a
        // border left of the origin. Example: Length 10, Width 6 and edgeSpace 0.2 give a 0.204 by
        // 6.4 strip centred at (-0.1, -3).
        if (edgeSpace > 0.001f)
        {
            //左
            GameObject trans_0 = GameObject.Instantiate(multiSky.FillObj);
            trans_0.transform.SetParent(multiSky.transform);
            var orgSize = new Vector2( trans_0.transform.localScale.x, trans_0.transform.localScale.z);
            trans_0.transform.localScale = new Vector3(edgeSpace + space_off, 1, add_half_width);
            ChangeFillMaterialTexture(trans_0.transform, orgSize, new Vector2(edgeSpace + space_off, add_half_width));
            trans_0.transform.localPosition = multi_sky + new Vector3(-edgeSpace * 0.5f, 0f, -multiSky.Width * 0.5f);
        }
        if (edgeSpace > 0.001f)
        {
            //右
            GameObject trans_1 = GameObject.Instantiate(multiSky.FillObj);
            trans_1.transform.SetParent(multiSky.transform);
            var orgSize = new Vector2(trans_1.transform.localScale.x, trans_1.transform.localScale.z);
            trans_1.transform.localScale = new Vector3(edgeSpace + space_off, 1, add_half_width);
            ChangeFillMaterialTexture(trans_1.transform, orgSize, new Vector2(edgeSpace + space_off, add_half_width));
            // Right border, mirrored to half a border past Length.
            trans_1.transform.localPosition = multi_sky + new Vector3(multiSky.Length + edgeSpace * 0.5f, 0f, -multiSky.Width * 0.5f);
        }
        // The test reduces to Length > 0.001, so the top and bottom strips do not depend on
        // edgeSpace. With an edgeSpace of 0 they are still made, only space_off deep. They span
        // just Length, because the side strips already cover the corners.
        if ((add_half_length - edgeSpace * 2) > 0.001f)
        {
            //上
            GameObject trans_0 = GameObject.Instantiate(multiSky.FillObj);
            trans_0.transform.SetParent(multiSky.transform);
            var orgSize = new Vector2(trans_0.transform.localScale.x, trans_0.transform.localScale.z);
            trans_0.transform.localScale = new Vector3(add_half_length - edgeSpace * 2, 1, edgeSpace + space_off);
            ChangeFillMaterialTexture(trans_0.transform, orgSize, new Vector2(add_half_length - edgeSpace * 2, edgeSpace + space_off));
            // Top strip centred half a border above the origin (positive z); the bottom strip
            // mirrors it below -Width.
            trans_0.transform.localPosition = multi_sky + new Vector3(multiSky.Length * 0.5f, 0f, edgeSpace * 0.5f);
        }
        if ((add_half_length - edgeSpace * 2) > 0.001f)
        {
            //下
            GameObject trans_1 = GameObject.Instantiate(multiSky.FillObj);
            trans_1.transform.SetParent(multiSky.transform);
            var orgSize = new Vector2(trans_1.transform.localScale.x, trans_1.transform.localScale.z);
            trans_1.transform.localScale = new Vector3(add_half_length - edgeSpace * 2, 1, edgeSpace + space_off);
            ChangeFillMaterialTexture(trans_1.transform, orgSize, new Vector2(add_half_length - edgeSpace * 2, edgeSpace + space_off));
            trans_1.transform.localPosition = multi_sky + new Vector3(multiSky.Length * 0.5f, 0f, -multiSky.Width - edgeSpace * 0.5f);

        }
    }

    /// <summary>
    /// 六方向模板创建
    /// </summary>
    /// <param name="multiSky"></param>
    void AllEdgeCreate(float xSpace, float ySpace, MultiSkyProperty multiSky, bool isStyle = false)
    {
        //左侧纵向渐变
        if (multiSky.Width - ySpace * 2 > 0.001f)
        {
            // Divides the margin ring of xSpace and ySpace into groups whose local origin is their
            // top-left corner. There are left and right vertical strips, four corners, and top and
            // bottom horizontal strips. The four corners are always built; each strip is only
            // built when its size is over 0.001.
            GameObject template_0 = CreateEdgeTemplate(xSpace, multiSky.Width - ySpace * 2, multiSky, 0, isStyle);
            template_0.transform.SetParent(multiSky.transform);
            template_0.transform.localPosition = multiSky.transform.localPosition + new Vector3(0, 0, -ySpace);
        }

        //左上方
        GameObject template_1 = CreateEdgeTemplate(xSpace, ySpace, multiSky, 0, isStyle);
        // The top-left corner group sits at the origin itself and is xSpace by ySpace.
        template_1.transform.SetParent(multiSky.transform);
        template_1.transform.localPosition = multiSky.transform.localPosition;

        //左下方
        GameObject template_2 = CreateEdgeTemplate(xSpace, ySpace, multiSky, 0, isStyle);
        template_2.transform.SetParent(multiSky.transform);
        // The bottom corners start ySpace above -Width, so they end exactly on the bottom edge.
        template_2.transform.localPosition = multiSky.transform.localPosition + new Vector3(0, 0, -(multiSky.Width - ySpace));

        //右侧纵向渐变
        if ((multiSky.Width - ySpace * 2) > 0.001f)
        {
            // Right-side groups pass dir 1, which changes the naming and the side on which
            // fallback decoration starts in CreateEdgeTemplate.
            GameObject template_3 = CreateEdgeTemplate(xSpace, multiSky.Width - ySpace * 2, multiSky, 1, isStyle);
            template_3.transform.SetParent(multiSky.transform);
            template_3.transform.localPosition = multiSky.transform.localPosition + new Vector3(multiSky.Length - xSpace, 0, -ySpace);
        }

        //右上方
        GameObject template_4 = CreateEdgeTemplate(xSpace, ySpace, multiSky, 1, isStyle);
        template_4.transform.SetParent(multiSky.transform);
        // Corners are built with the left or right direction, so in fallback they are striped like
        // the side strips.
        template_4.transform.localPosition = multiSky.transform.localPosition + new Vector3(multiSky.Length - xSpace, 0, 0);

        //右下方
        GameObject template_5 = CreateEdgeTemplate(xSpace, ySpace, multiSky, 1, isStyle);
        template_5.transform.SetParent(multiSky.transform);
        template_5.transform.localPosition = multiSky.transform.localPosition + new Vector3(multiSky.Length - xSpace, 0, -(multiSky.Width - ySpace));

        //上水平渐变
        if ((multiSky.Length - xSpace * 2) > 0.001f)
        {
            // The top strip spans the length between the two corner columns and uses dir 2; the
            // bottom one uses dir 3.
            GameObject template_6 = CreateEdgeTemplate(multiSky.Length - xSpace * 2, ySpace, multiSky, 2, isStyle);
            template_6.transform.SetParent(multiSky.transform);
            template_6.transform.localPosition = multiSky.transform.localPosition + new Vector3(xSpace, 0, 0);
        }
        //下水平渐变
        if ((multiSky.Length - xSpace * 2) > 0.001f)
        {
            GameObject template_7 = CreateEdgeTemplate(multiSky.Length - xSpace * 2, ySpace, multiSky, 3, isStyle);
            template_7.transform.SetParent(multiSky.transform);
            template_7.transform.localPosition = multiSky.transform.localPosition + new Vector3(xSpace, 0, -(multiSky.Width - ySpace));
        }
    }

    /// <summary>
    /// 创建边框模板
    /// </summary>
    /// <param name="toatalLength"></param>
    /// <param name="toatalWidth"></param>
    /// <param name="multiSky"></param>
    /// <param name="dir"></param>
    /// <returns></returns>
    GameObject CreateEdgeTemplate(float toatalLength, float toatalWidth, MultiSkyProperty multiSky, int dir, bool isStyle = false)
    {
        // The name is what ClearCloneObj matches on. Only dir 0–3 produce a name ending in
        // "(Clone)"; any other dir leaves the name empty.
        string nodeName = string.Empty;
        //方向 0=左 1=右 2=上 3=下
        switch (dir)
        {
            case 0:
                nodeName = "Left(Clone)";
                break;
            case 1:
                nodeName = "Right(Clone)";
                break;
            case 2:
                nodeName = "Up(Clone)";
                break;
            case 3:
                nodeName = "Down(Clone)";
                break;
            default:
                break;
        }
        // Created at the scene root and left at zero, so all offsets below are local to the group,
        // with its top-left corner at the origin.
        GameObject copyRoot = new GameObject(nodeName);
        copyRoot.transform.localPosition = Vector3.zero;
        // These defaults come from the first entry. They are overwritten by the search loops,
        // which run at least once because CeilList was checked to be non-empty.
        float length = multiSky.CeilList[0].CeilLength;
        float width = multiSky.CeilList[0].CeilWidth;
        GameObject ceilObj = multiSky.CeilList[0].CeilingObj;
        GameObject fillObj = multiSky.FillObj;

        GameObject st = multiSky.StyleFillObj;
        GameObject eb = multiSky.StyleEndFillObj;
        // The same decorated gap as in CalculateSkyBoard: StyleFillWidth less space_off.
        float fixSpace = multiSky.StyleFillWidth - space_off;
        //总长 -除去装饰的掠过的尺寸
        float toatal = 0.0f;
        float toatalWd = 0.0f;
        //装饰的行列
        int issueCol = 0;
        int issueRow = 0;

        float x_space = 0.0f;
        float y_space = 0.0f;

        // Switched on so that clones of the style templates come out active; they are switched off
        // again before the patches are added.
        if (st != null) { st.SetActive(true); }
        if (eb != null) { eb.SetActive(true); }

        if (isStyle)
        {
            #region 模板轮询

            // Tries entries in list order and keeps the first that fits at least once in both
            // directions. Example: area 3 by 1.5, entry 1 by 1, fixSpace 0.2 gives pitch 1.2, 2
            // columns, 1 row, x_space 0.4 and y_space 0.25.
            for (int i = 0; i < multiSky.CeilList.Count; i++)
            {
                ceilObj = multiSky.CeilList[i].CeilingObj;
                length = multiSky.CeilList[i].CeilLength;
                width = multiSky.CeilList[i].CeilWidth;
                toatal = length + fixSpace;
                toatalWd = width + fixSpace;

                issueCol = (int)(toatalLength / toatal);
                issueRow = (int)(toatalWidth / toatalWd);
                x_space = (toatalLength - issueCol * toatal + fixSpace) * 0.5f;
                y_space = (toatalWidth - issueRow * toatalWd + fixSpace) * 0.5f;
                // If no entry fits, the loop ends with the last entry's values, and at least one
                // count is zero, so the grid loop below places nothing.
                if (issueCol != 0 && issueRow != 0)
                {
                    break;
                }
            }
            #endregion
        }
        else
        {
            #region 模板轮询
            // Undecorated search: panels touch. Example: area 3 by 1.5 with entries 2 by 2 then 1
            // by 1. The first gives 0 rows and is skipped; the second gives 3 by 1 with x_space 0
            // and y_space 0.25.
            for (int i = 0; i < multiSky.CeilList.Count; i++)
            {
                ceilObj = multiSky.CeilList[i].CeilingObj;
                length = multiSky.CeilList[i].CeilLength;
                width = multiSky.CeilList[i].CeilWidth;
                toatal = length;
                toatalWd = width;

                issueCol = (int)(toatalLength / toatal);
                issueRow = (int)(toatalWidth / toatalWd);
                x_space = (toatalLength - issueCol * toatal) * 0.5f;
                y_space = (toatalWidth - issueRow * toatalWd) * 0.5f;
                if (issueCol != 0 && issueRow != 0)
                {
                    break;
                }
            }
            #endregion
        }


        #region 装饰开启进行的轮询拼接
        // Stripe fallback: runs only when no entry fits and both style templates exist, whatever
        // isStyle is. The area is filled with strips fixSpace deep that alternate between
        // decoration and plain fill.
        if (st != null && eb != null)
        {

            if (issueCol == 0 || issueRow == 0)
            {
                // Left and right groups are striped across x, with each strip turned 90° to run
                // the full toatalWidth along z. y_space is cleared because the strips cover the
                // whole height.
                if (dir == 0 || dir == 1)
                {
                    y_space = 0;
                    // Example: toatalLength 0.7 with fixSpace 0.2 gives 3 strips and x_space 0.05,
                    // with centres at 0.15, 0.35 and 0.55.
                    int issue = (int)(toatalLength / fixSpace);
                    x_space = (toatalLength - issue * fixSpace) * 0.5f;
                    Vector3 fillPos = copyRoot.transform.localPosition;

                    fillPos.x += x_space + fixSpace * 0.5f;
                    fillPos.z -= toatalWidth * 0.5f;
                    for (int i = 0; i < issue; i++)
                    {
                        // With an odd count, even-indexed strips are decorative and odd ones
                        // plain, so both the first and the last strip are decorative.
                        if (issue % 2 != 0)
                        {
                            if (i % 2 == 0)
                            {
                                //单数行一行装饰一行填充
                                var tranl = SplicingStyleTemplate(st, eb, fillObj, toatalWidth, fixSpace);
                                if (tranl)
                                {
                                    tranl.transform.SetParent(copyRoot.transform);
                                    tranl.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                    tranl.transform.localPosition = fillPos;
                                }
                                else
                                {
                                    GameObject fl = GameObject.Instantiate(fillObj);
                                    fl.transform.SetParent(copyRoot.transform);
                                    var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                    fl.transform.localScale = new Vector3(toatalWidth, fl.transform.localScale.y, fixSpace + space_off);
                                    ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalWidth, fixSpace + space_off));
                                    fl.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                    fl.transform.localPosition = fillPos;
                                }
                            }
                            else
                            {
                                GameObject fl = GameObject.Instantiate(fillObj);
                                fl.transform.SetParent(copyRoot.transform);
                                var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                fl.transform.localScale = new Vector3(toatalWidth, fl.transform.localScale.y, fixSpace + space_off);
                                ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalWidth, fixSpace + space_off));
                                fl.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                fl.transform.localPosition = fillPos;
                            }
                        }
                        else
                        {
                            // With an even count, the left group (dir 0) starts with a decorative
                            // strip at index 0 and ends with a plain one.
                            if (dir == 0)
                            {
                                if (i % 2 == 0)
                                {
                                    //从右向左
                                    //开始点必须为装饰, 结束点也是
                                    var tranl = SplicingStyleTemplate(st, eb, fillObj, toatalWidth, fixSpace);
                                    if (tranl)
                                    {
                                        tranl.transform.SetParent(copyRoot.transform);
                                        tranl.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                        tranl.transform.localPosition = fillPos;
                                    }
                                    else
                                    {
                                        GameObject fl = GameObject.Instantiate(fillObj);
                                        fl.transform.SetParent(copyRoot.transform);
                                        var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                        fl.transform.localScale = new Vector3(toatalWidth, fl.transform.localScale.y, fixSpace + space_off);
                                        ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalWidth, fixSpace + space_off));
                                        fl.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                        fl.transform.localPosition = fillPos;
                                    }
                                }
                                else
                                {
                                    //从右向左
                                    //开始点必须为填充
                                    GameObject fl = GameObject.Instantiate(fillObj);
                                    fl.transform.SetParent(copyRoot.transform);
                                    var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                    fl.transform.localScale = new Vector3(toatalWidth, fl.transform.localScale.y, fixSpace + space_off);
                                    ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalWidth, fixSpace + space_off));
                                    fl.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                    fl.transform.localPosition = fillPos;
                                }
                            }
                            else if (dir == 1)
                            {
                                // With an even count, the right group (dir 1) starts with a plain
                                // strip and puts decoration on odd indices, so its last strip is
                                // decorative.
                                if (i % 2 != 0)
                                {
                                    //从左向右
                                    //row 奇数
                                    //开始点必须为装饰
                                    //结束点也是装饰
                                    var side = SplicingStyleTemplate(st, eb, fillObj, toatalWidth, fixSpace);
                                    if (side)
                                    {
                                        side.transform.SetParent(copyRoot.transform);
                                        side.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                        side.transform.localPosition = fillPos;
                                    }
                                    else
                                    {
                                        GameObject fl = GameObject.Instantiate(fillObj);
                                        fl.transform.SetParent(copyRoot.transform);
                                        var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                        fl.transform.localScale = new Vector3(toatalWidth, fl.transform.localScale.y, fixSpace + space_off);
                                        ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalWidth, fixSpace + space_off));
                                        fl.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                        fl.transform.localPosition = fillPos;
                                    }
                                }
                                else
                                {
                                    //从左向右
                                    //开始点必须为填充
                                    GameObject fl = GameObject.Instantiate(fillObj);
                                    fl.transform.SetParent(copyRoot.transform);
                                    var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                    fl.transform.localScale = new Vector3(toatalWidth, fl.transform.localScale.y, fixSpace + space_off);
                                    ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalWidth, fixSpace + space_off));
                                    fl.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                    fl.transform.localPosition = fillPos;
                                }
                            }
                        }

                        // Each strip advances by exactly fixSpace, so the strips touch one
                        // another.
                        fillPos.x += fixSpace;
                    }
                }
                else
                {
                    // Top and bottom groups (and any other dir) stack horizontal strips downward
                    // along -z, each running the full toatalLength; x_space is cleared instead.
                    x_space = 0;
                    // Example: toatalWidth 0.5 with fixSpace 0.2 gives 2 strips and y_space 0.05.
                    int issue = (int)(toatalWidth / fixSpace);
                    y_space = (toatalWidth - issue * fixSpace) * 0.5f;
                    Vector3 fillPos = copyRoot.transform.localPosition;

                    fillPos.x += toatalLength * 0.5f;
                    fillPos.z -= y_space + fixSpace * 0.5f;
                    for (int i = 0; i < issue; i++)
                    {
                        if (issue % 2 != 0)
                        {
                            if (i % 2 == 0)
                            {
                                //单数
                                var sd = SplicingStyleTemplate(st, eb, fillObj, toatalLength, fixSpace);
                                if (sd)
                                {
                                    sd.transform.SetParent(copyRoot.transform);
                                    sd.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                    sd.transform.localPosition = fillPos;
                                }
                                else
                                {
                                    GameObject fl = GameObject.Instantiate(fillObj);
                                    fl.transform.SetParent(copyRoot.transform);
                                    var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                    fl.transform.localScale = new Vector3(toatalLength, fl.transform.localScale.y, fixSpace + space_off);
                                    ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalLength, fixSpace + space_off));
                                    fl.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                    fl.transform.localPosition = fillPos;
                                }
                            }
                            else
                            {
                                GameObject fl = GameObject.Instantiate(fillObj);
                                fl.transform.SetParent(copyRoot.transform);
                                var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                fl.transform.localScale = new Vector3(toatalLength, fl.transform.localScale.y, fixSpace + space_off);
                                ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalLength, fixSpace + space_off));
                                fl.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                fl.transform.localPosition = fillPos;
                            }
                        }
                        else
                        {
                            // With an even count, the top group (dir 2) is decorative at even
                            // indices, starting with decoration at the top.
                            if (dir == 2)
                            {
                                if (i % 2 == 0)
                                {

                                    var uo = SplicingStyleTemplate(st, eb, fillObj, toatalLength, fixSpace);
                                    if (uo)
                                    {
                                        uo.transform.SetParent(copyRoot.transform);
                                        uo.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                        uo.transform.localPosition = fillPos;
                                    }
                                    else
                                    {
                                        GameObject fl = GameObject.Instantiate(fillObj);
                                        fl.transform.SetParent(copyRoot.transform);
                                        var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                        fl.transform.localScale = new Vector3(toatalLength, fl.transform.localScale.y, fixSpace + space_off);
                                        ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalLength, fixSpace + space_off));
                                        fl.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                        fl.transform.localPosition = fillPos;
                                    }
                                }
                                else
                                {
                                    GameObject fl = GameObject.Instantiate(fillObj);
                                    fl.transform.SetParent(copyRoot.transform);
                                    var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                    fl.transform.localScale = new Vector3(toatalLength, fl.transform.localScale.y, fixSpace + space_off);
                                    ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalLength, fixSpace + space_off));
                                    fl.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                    fl.transform.localPosition = fillPos;
                                }
                            }
                            else if (dir == 3)
                            {
                                // With an even count, the bottom group (dir 3) is decorative at
                                // odd indices, ending with decoration at the bottom.
                                if (i % 2 != 0)
                                {
                                    var bd = SplicingStyleTemplate(st, eb, fillObj, toatalLength, fixSpace);
                                    if (bd)
                                    {
                                        bd.transform.SetParent(copyRoot.transform);
                                        bd.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                        bd.transform.localPosition = fillPos;
                                    }
                                    else
                                    {
                                        GameObject fl = GameObject.Instantiate(fillObj);
                                        fl.transform.SetParent(copyRoot.transform);
                                        var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                        fl.transform.localScale = new Vector3(toatalLength, fl.transform.localScale.y, fixSpace + space_off);
                                        ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalLength, fixSpace + space_off));
                                        fl.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                        fl.transform.localPosition = fillPos;
                                    }
                                }
                                else
                                {
                                    GameObject fl = GameObject.Instantiate(fillObj);
                                    fl.transform.SetParent(copyRoot.transform);
                                    var org = new Vector2(fl.transform.localScale.x, fl.transform.localScale.z);
                                    fl.transform.localScale = new Vector3(toatalLength, fl.transform.localScale.y, fixSpace + space_off);
                                    ChangeFillMaterialTexture(fl.transform, org, new Vector2(toatalLength, fixSpace + space_off));
                                    fl.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                    fl.transform.localPosition = fillPos;
                                }
                            }
                        }
                        fillPos.z -= fixSpace;
                    }
                }
            }
        }
        #endregion
        //初始位置为多板左下角位置
        Vector3 tran = copyRoot.transform.localPosition;
        // Grid placement for the chosen entry. It mirrors the main grid in CalculateSkyBoard, but
        // its offsets are measured from the group's own origin.
        tran.z -= width * 0.5f + y_space;
        // Runs zero times when issueRow is 0, and the inner loop does when issueCol is 0, so the
        // fallback cases add no panels here.
        for (int i = 0; i < issueRow; i++)
        {
            tran.x = length * 0.5f + x_space;
            for (int j = 0; j < issueCol; j++)
            {

                GameObject template = GameObject.Instantiate(ceilObj);
                template.transform.SetParent(copyRoot.transform);
                template.transform.localPosition = tran;

                // Decorative gaps are only filled when the pitch included fixSpace (isStyle) and
                // both style templates exist. Without isStyle, panels touch and there is nothing
                // to fill.
                if (isStyle && st != null && eb != null)
                {
                    //装饰拼接列
                    if (i < issueRow - 1)
                    {
                        // Horizontal strip below each panel except in the last row, sized to the
                        // chosen entry's length.
                        var copyFill_3 = SplicingStyleTemplate(st, eb, fillObj, length, fixSpace);
                        if (copyFill_3)
                        {
                            copyFill_3.transform.SetParent(copyRoot.transform);
                            copyFill_3.transform.localPosition = tran + new Vector3(0, 0, -(width + fixSpace) * 0.5f);
                        }
                        //装饰拼接行
                        if (j < issueCol - 1)
                        {
                            // A single end piece where the horizontal and vertical gaps cross.
                            GameObject ed = GameObject.Instantiate(eb);
                            ed.transform.SetParent(copyRoot.transform);
                            ed.transform.localPosition = tran + new Vector3((length + fixSpace) * 0.5f, 0, -(width + fixSpace) * 0.5f);
                        }
                    }
                    if (j < issueCol - 1)
                    {
                        // Vertical strip to the right of each panel except in the last column,
                        // turned 90° to run along the entry's width.
                        var styleFill = SplicingStyleTemplate(st, eb, fillObj, width, fixSpace);
                        if (styleFill)
                        {
                            styleFill.transform.SetParent(copyRoot.transform);
                            styleFill.transform.localRotation = Quaternion.Euler(0, 90, 0);
                            styleFill.transform.localPosition = tran + new Vector3((length + fixSpace) * 0.5f, 0, 0);
                        }
                    }
                }
                // Steps by the pitch used in the search, which includes fixSpace only when isStyle
                // was set.
                tran.x += toatal;
            }
            tran.z -= toatalWd;
        }

        #region 装饰关闭
        // Hides the style templates before returning; AllEdgeCreate calls this repeatedly, and
        // each call switches them on again for itself.
        if (st != null)
        {
            st.SetActive(false);
        }
        if (eb != null)
        {
            eb.SetActive(false);
        }
        #endregion

        Vector3 root = copyRoot.transform.localPosition;
        // The left and right margins get full-height fill strips, space_off wider than the margin,
        // so each reaches 0.002 past its edge. After the stripe fallback for dir 0/1, these cover
        // the remainder left beside the strips.
        if (x_space > 0)
        {
            //左右上下修补缝
            GameObject patch_0 = GameObject.Instantiate(fillObj);
            patch_0.transform.SetParent(copyRoot.transform);
            var org = new Vector2(patch_0.transform.localScale.x, patch_0.transform.localScale.z);
            patch_0.transform.localScale = new Vector3(x_space + space_off, 1, toatalWidth);
            ChangeFillMaterialTexture(patch_0.transform, org, new Vector2(x_space + space_off, toatalWidth));
            patch_0.transform.localPosition = root + new Vector3(x_space * 0.5f, 0, -toatalWidth * 0.5f);

            GameObject patch_1 = GameObject.Instantiate(fillObj);
            patch_1.transform.SetParent(copyRoot.transform);
            var org1 = new Vector2(patch_1.transform.localScale.x, patch_1.transform.localScale.z);
            patch_1.transform.localScale = new Vector3(x_space + space_off, 1, toatalWidth);
            ChangeFillMaterialTexture(patch_1.transform, org1, new Vector2(x_space + space_off, toatalWidth));
            patch_1.transform.localPosition = root + new Vector3(toatalLength - x_space * 0.5f, 0, -toatalWidth * 0.5f);
        }
        // The top and bottom margins are filled only between the side patches (toatalLength -
        // 2·x_space), because the side patches already cover the corners.
        if (y_space > 0)
        {
            GameObject patch_2 = GameObject.Instantiate(fillObj);
            patch_2.transform.SetParent(copyRoot.transform);
            var org = new Vector2(patch_2.transform.localScale.x, patch_2.transform.localScale.z);
            patch_2.transform.localScale = new Vector3(toatalLength - x_space * 2, 1, y_space + space_off);
            ChangeFillMaterialTexture(patch_2.transform, org, new Vector2(toatalLength - x_space * 2, y_space + space_off));
            patch_2.transform.localPosition = root + new Vector3(toatalLength * 0.5f, 0, -y_space * 0.5f);

            GameObject patch_3 = GameObject.Instantiate(fillObj);
            patch_3.transform.SetParent(copyRoot.transform);
            var org1 = new Vector2(patch_3.transform.localScale.x, patch_3.transform.localScale.z);
            patch_3.transform.localScale = new Vector3(toatalLength - x_space * 2, 1, y_space + space_off);
            ChangeFillMaterialTexture(patch_3.transform, org1, new Vector2(toatalLength - x_space * 2, y_space + space_off));
            patch_3.transform.localPosition = root + new Vector3(toatalLength * 0.5f, 0, -(toatalWidth - y_space * 0.5f));
        }
        // Returned with its origin at zero; AllEdgeCreate then parents it and moves it into place.
        return copyRoot;
    }

    /// <summary>
    /// 清除克隆模板的复制对象
    /// </summary>
    /// <param name="trans"></param>
    void ClearCloneObj(Transform trans)
    {
        // Walks backward because DestroyImmediate removes the child at once and shifts the indices
        // of later children.
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            GameObject go = trans.GetChild(i).gameObject;
            // Matches both the names Instantiate gives clones and the "(Clone)" names given to the
            // group nodes. Only direct children are checked, and any child not so named is kept.
            if (go.name.EndsWith("(Clone)"))
            {
                DestroyImmediate(trans.GetChild(i).gameObject);
            }
        }
    }
}
