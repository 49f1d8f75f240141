/*
 * Implements an adaptive text control that also works in edit mode. It keeps its settings in
 * serialized fields and mirrors them onto up to two SysFontText children: "FrontText" for the
 * text, and an optional "BackText" shadow offset by xShadow and yShadow and moved slightly along
 * z. Most property setters store the value and call freshFontText, which recomputes the pivot
 * rectangle and pushes every setting to both children. Start calls AddSysFontText, which copies
 * font names from TALVENOFontController.fontCtrlInstance, rescales the object, creates or destroys
 * children as b_Shadow requires and pushes the settings. Update reruns that setup when the Android
 * font name changes, and in the editor it syncs text, font size and scale; dragging scrolls both
 * children vertically.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("TALVENOScripts/MDSQYText")]

    /// <summary>
    /// 自适应的文本控件 同时兼容编辑器模式
    /// </summary>
    public class MDSQYText : RedUILisener
    {
        /// <summary>
        /// Read only by AddSysFontText, so toggling it takes effect the next time that runs: at
        /// Start, after an Android font name change in Update, or from the context menu.
        /// </summary>
        [SerializeField]
        private bool b_Shadow;

        /// <summary>
        /// Setting _xShadow or _yShadow directly leaves the shadow where it is; only the xShadow
        /// and yShadow properties also move it.
        /// </summary>
        public float _xShadow = 2f;

        public float _yShadow = -1f;

        /// <summary>
        /// 字体相对于父节点的缩放
        /// </summary>
        public Vector3 textScale
        {
            get { return _scale; }

            set
            {
                _scale = value;
                // myInit runs before resetScale, which writes through _transform, a field that
                // only myInit fills.
                myInit();
                resetScale();
                freshFontText();

            }
        }

        public float xShadow
        {
            get { return _xShadow; }
            set
            {
                _xShadow = value;
                // Only the shadow's position depends on the offsets, so no text refresh is needed
                // here.
                freshBackSysFontTextPos();
            }
        }

        public float yShadow
        {
            get { return _yShadow; }
            set
            {
                _yShadow = value;
                freshBackSysFontTextPos();
            }
        }

        #region 变量
        private BoxCollider _boxCld;

        [SerializeField]
        private string _text = string.Empty;

        /// <summary>
        /// Holds the last text pushed to the children by the editor branch of Update; a mismatch
        /// means _text was changed without going through the setter.
        /// </summary>
        private string _oldText = string.Empty;

        [SerializeField]
        private int _fontSize = 30;

        [SerializeField]
        private string _fontName = string.Empty;

        [SerializeField]
        private string _AndriodFontName = string.Empty;

        [SerializeField]
        private Color _textColor = Color.white;

        [SerializeField]
        private Color _backTextColor = Color.black;

        [SerializeField]
        private bool _isBold;

        [SerializeField]
        private SysFont.Alignment _alignment = SysFont.Alignment.Center;

        [SerializeField]
        private SysFontText.PivotAlignment _pivotAlignment = SysFontText.PivotAlignment.Center;

        [SerializeField]
        private int _maxWidth = 640;

        [SerializeField]
        private int _maxHeight = 320;

        [SerializeField]
        private Vector3 _scale = new Vector3(1,1,1);

        /// <summary>
        /// Starts at 0, so the first editor Update with a nonzero _fontSize pushes the size through
        /// freshFontSize.
        /// </summary>
        private int _oldFontSize;

        // the height of pixles 
        private float pixlesHeight = 960;

        public bool drawAssist;

        /// <summary>
        /// Holds the pivot rectangle's corners as fractions of _maxWidth and _maxHeight. Indices 0
        /// and 2 share the left edge and 1 and 3 the right; 0 and 1 share one horizontal edge and 2
        /// and 3 the other. judgeVertices fills them.
        /// </summary>
        private Vector2[] _vertices = new Vector2[4];

        private Transform _transform;

        private Camera cam;

        private SysFontText _frontSysFontText;

        private SysFontText _backSysFontText;

        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                if (_text == null)
                {
                    _text = string.Empty;
                }

                freshFontText();
            }
        }

        public int fontSize
        {
            get
            {
                return _fontSize;
            }

            set
            {
                _fontSize = value;
                freshFontText();
            }
        }

        public Color textColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
                freshFontText();
            }
        }

        public Color backTextColor
        {
            get
            {
                return _backTextColor;
            }
            set
            {
                _backTextColor = value;
                freshFontText();
            }
        }

        public bool isBold
        {
            get
            {
                return _isBold;
            }
            set
            {
                _isBold = value;
                freshFontText();
            }
        }


        public SysFont.Alignment alignment
        {
            get
            {
                return _alignment;
            }

            set
            {
                _alignment = value;
                freshFontText();
            }
        }

        public SysFontText.PivotAlignment pivotAlignment
        {
            set
            {
                _pivotAlignment = value;
                freshFontText();
            }
            get
            {
                return _pivotAlignment;
            }
        }

        public int width
        {
            set
            {
                _maxWidth = value;
                freshFontText();
            }

            get
            {
                return _maxWidth;
            }
        }

        public int heigth
        {
            set
            {
                _maxHeight = value;
                freshFontText();
            }

            get
            {
                return _maxHeight;
            }
        }

        public string fontName
        {
            set
            {
                _fontName = value;
                freshFontText();
            }
            get
            {
                return _fontName;
            }
        }

        /// <summary>
        /// 获取真正的sysFontText（即显示文本）
        /// </summary>
        public SysFontText SFText
        {
            // Returns the cached field rather than the lookup property, so it stays null until a
            // FrontText child has been found or created.
            get{return _frontSysFontText; }
        }

        private BoxCollider boxCld
        {

            get
            {
                if (_boxCld == null)
                {
                    _boxCld = GetComponent<BoxCollider>();
                }
                return _boxCld;
            }
            set
            {
                _boxCld = value;
            }
        }

        private SysFontText frontSysFontText
        {
            get
            {
                // Looks the child up lazily by name. createSysFontText uses the same names, so
                // children created earlier, including in edit mode, are reused instead of
                // duplicated.
                if (_frontSysFontText == null)
                {
                    Transform tf = transform.FindChild("FrontText");
                    if (tf != null)
                    {
                        _frontSysFontText = tf.GetComponent<SysFontText>();
                    }
                }
                return _frontSysFontText;
            }
            set
            {
                _frontSysFontText = value;
            }
        }

        private SysFontText backSysFontText
        {
            get
            {
                if (_backSysFontText == null)
                {
                    Transform tf = transform.FindChild("BackText");
                    if (tf != null)
                    {
                        _backSysFontText = tf.GetComponent<SysFontText>();
                    }
                }
                return _backSysFontText;
            }
            set
            {
                _backSysFontText = value;
            }
        }
        #endregion

        #region unity回调
        // Update is called once per frame
        void Update()
        {

            // Runs in both play and edit mode. Only a change of the controller's Android font name
            // triggers a full rebuild, and the check is skipped while no controller exists.
            if (TALVENOFontController.fontCtrlInstance != null && !_AndriodFontName.Equals(TALVENOFontController.fontCtrlInstance.andriodFontName))
            {
                _AndriodFontName = TALVENOFontController.fontCtrlInstance.andriodFontName;
                AddSysFontText();
            }

            if (Application.isEditor)
            {
                // Inspector edits write the serialized field without the setter, so the editor
                // compares against _oldText and pushes just the text to both children.
                if (!_oldText.Equals(_text))
                {
                    if (frontSysFontText != null)
                    {
                        _frontSysFontText.Text = _text;
                    }
                    if (backSysFontText != null)
                    {
                        _backSysFontText.Text = _text;
                    }

                    _oldText = _text;
                }
                if (_oldFontSize != _fontSize)
                {
                    freshFontSize();
                    _oldFontSize = _fontSize;
                }


                // Reapplied every editor frame, so a scale set by hand on this object is replaced
                // by the computed one.
                resetScale();
            }

        }

        void Awake()
        {
            myInit();
        }

        void Start()
        {
            AddSysFontText();
        }

        [ContextMenu("AddSysFontText")]
        public void AddSysFontText()
        {
            // Fills _transform, which both resetScale and createSysFontText need.
            myInit();

            // This requires TALVENOFontController.fontCtrlInstance to exist. Unlike Update, there
            // is no null check here.
            if (!_fontName.Equals(TALVENOFontController.fontCtrlInstance.fontName))
            {
                _fontName = TALVENOFontController.fontCtrlInstance.fontName;
            }

            if (!_AndriodFontName.Equals(TALVENOFontController.fontCtrlInstance.andriodFontName))
            {
                _AndriodFontName = TALVENOFontController.fontCtrlInstance.andriodFontName;
            }

            resetScale();

            
            
            if (b_Shadow)
            {
                if (backSysFontText == null)
                {
                    backSysFontText = createSysFontText("BackText");
                }
            }
            else
            {
                // DestroyImmediate also works in edit mode. The field is cleared so that the next
                // getter call searches again and finds nothing.
                if (backSysFontText != null)
                {
                    DestroyImmediate(backSysFontText.gameObject);
                    backSysFontText = null;
                }
            }

            if (frontSysFontText == null)
            {
                frontSysFontText = createSysFontText("FrontText");
            }

            // Called only after the front child exists, because the shadow's position is read from
            // _frontSysFontText.
            freshBackSysFontTextPos();

          

            

            // Pushes all settings last, once both children are in place.
            freshFontText();

        }

      


        #endregion

        #region 
        /// <summary>
        /// 像ngui 那样只要某个参数改变了就自动调用
        /// </summary>
        private void freshFontText()
        {
            judgeVertices();
            // Evaluating the property here also fills _backSysFontText, which the assignments
            // below use directly. The shadow receives the same settings as the front except for
            // its colour.
            if (backSysFontText != null)
            {

                _backSysFontText.Text = _text;
                _backSysFontText.FontSize = _fontSize;
                _backSysFontText.FontColor = _backTextColor;
                _backSysFontText.IsBold = _isBold;
                _backSysFontText.Alignment = _alignment;
                _backSysFontText.Pivot = _pivotAlignment;
                _backSysFontText.MaxWidthPixels = width;
                _backSysFontText.MaxHeightPixels = heigth;
                _backSysFontText.FontName = _fontName;
                _backSysFontText.AndroidFontName = _AndriodFontName;
            }

            if (frontSysFontText != null)
            {

                _frontSysFontText.Text = _text;
                _frontSysFontText.FontSize = _fontSize;
                _frontSysFontText.FontColor = _textColor;
                _frontSysFontText.IsBold = _isBold;
                _frontSysFontText.Alignment = _alignment;
                _frontSysFontText.Pivot = _pivotAlignment;
                _frontSysFontText.MaxWidthPixels = width;
                _frontSysFontText.MaxHeightPixels = heigth;
                _frontSysFontText.FontName = _fontName;
                _frontSysFontText.AndroidFontName = _AndriodFontName;
            }

            
        }

        private void freshBackSysFontTextPos()
        {
            if (backSysFontText != null)
            {
                Vector3 curPos = Vector3.zero;
                Vector3 pos = _frontSysFontText.transform.localPosition;
                // For example, a front at (0,0,0) with the default offsets 2 and -1 puts the
                // shadow at (2,-1,0.001) in this object's local space, so this object's scale
                // shrinks that offset on screen.
                curPos.x = pos.x + _xShadow;
                curPos.y = pos.y + _yShadow;
                curPos.z = pos.z + 0.001f;
                _backSysFontText.transform.localPosition = curPos;
            }
            
        }

        private void freshFontSize()
        {
            // Only the size is pushed here; every other setting keeps whatever freshFontText last
            // set.
            myInit();
            resetScale();
            if (frontSysFontText != null)
            {
                _frontSysFontText.FontSize = _fontSize;
            }
            if (backSysFontText != null)
            {
                _backSysFontText.FontSize = _fontSize;
            }
        }

        private SysFontText createSysFontText(string name)
        {
            GameObject go = new GameObject(name);

            // Placing the child at this object's world position before parenting leaves it at
            // local position zero, since assigning parent keeps the world position.
            go.transform.position = _transform.position;
            go.transform.parent = _transform;
            SysFontText sysFontText = go.AddComponent<SysFontText>();
            return sysFontText;
        }

        private void myInit()
        {
            if (cam == null)
            {

                cam = Camera.mainCamera;
            }


            if (_transform == null)
            {

                _transform = transform;
            }
        }
               
        private void resetScale()
        {
       
            float pixels = 10;

            // 20 / 960 ≈ 0.0208 per axis. With textScale (1,1,1) the scale becomes about (0.0208,
            // 0.0208, 1).
            float scaleX = pixels*2 / pixlesHeight;

            float scaleY = pixels*2 / pixlesHeight;

            // With textScale (2,2,1) the result is about (0.0417, 0.0417, 1); z takes textScale.z
            // unchanged.
            _transform.localScale = new Vector3(scaleX * textScale.x,  scaleY * textScale.y, textScale.z);

        }

        private void judgeVertices()
        {
            if (_vertices == null)
            {
                _vertices = new Vector2[4];
                _vertices[0] = Vector2.zero;
                _vertices[1] = Vector2.zero;
                _vertices[2] = Vector2.zero;
                _vertices[3] = Vector2.zero;
            }


            // Sets the horizontal extent: left pivots span 0..1, right pivots -1..0 and the rest
            // -0.5..0.5, so the pivot point sits at local x 0.
            if (_pivotAlignment == SysFontText.PivotAlignment.TopLeft || _pivotAlignment == SysFontText.PivotAlignment.Left ||
                _pivotAlignment == SysFontText.PivotAlignment.BottomLeft)
            {
                _vertices[0].x = _vertices[2].x = 0;
                _vertices[1].x = _vertices[3].x =1;
            }
            else if (_pivotAlignment == SysFontText.PivotAlignment.TopRight || _pivotAlignment == SysFontText.PivotAlignment.Right ||
                _pivotAlignment == SysFontText.PivotAlignment.BottomRight)
            {
                _vertices[0].x = _vertices[2].x = -1;
                _vertices[1].x = _vertices[3].x = 0;
            }
            else
            {
                _vertices[0].x = _vertices[2].x = -0.5f;
                _vertices[1].x = _vertices[3].x = 0.5f;
            }

            // Sets the vertical extent: top pivots span -1..0, bottom pivots 0..1 and the rest
            // -0.5..0.5. For Center with 640 by 320, the corners lie at x ±320 and y ±160 before
            // scaling.
            if (_pivotAlignment == SysFontText.PivotAlignment.TopLeft || _pivotAlignment == SysFontText.PivotAlignment.Top ||
                _pivotAlignment == SysFontText.PivotAlignment.TopRight)
            {
                _vertices[0].y = _vertices[1].y = -1;
                _vertices[2].y = _vertices[3].y = 0;
            }
            else if (_pivotAlignment == SysFontText.PivotAlignment.BottomLeft || _pivotAlignment == SysFontText.PivotAlignment.Bottom ||
                _pivotAlignment == SysFontText.PivotAlignment.BottomRight)
            {
                _vertices[0].y = _vertices[1].y = 0;
                _vertices[2].y = _vertices[3].y = 1;
            }
            else
            {
                _vertices[0].y = _vertices[1].y = -0.5f;
                _vertices[2].y = _vertices[3].y = 0.5f;
            }
            
            
        }

        void OnDrawGizmos()
        {
            if (drawAssist)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawLine(getVerticePos(0), getVerticePos(1));
                Gizmos.DrawLine(getVerticePos(1), getVerticePos(3));
                Gizmos.DrawLine(getVerticePos(3), getVerticePos(2));
                Gizmos.DrawLine(getVerticePos(2), getVerticePos(0));
            }
        }

        Vector3 getVerticePos(int index)
        {
            // Computes a corner in world space. For example, corner 0 with a Center pivot, 640 by
            // 320 and the default scale of 1/48 lies about 6.67 units left of and 3.33 below the
            // object.
            return Pos(_maxWidth * _vertices[index].x, _maxHeight * _vertices[index].y);
        }

        Vector3 Pos(float x, float y)
        {
            // Offsets follow world right and up scaled by localScale, so neither rotation nor the
            // parent's scale plays a part.
            return transform.position + transform.localScale.x * x * Vector3.right + transform.localScale.y * y * Vector3.up;
        }

        [ContextMenu("AddBoxCollider")]
        private void AddBoxCollider()
        {
           
            // The boxCld property looks for an existing collider first, so a collider is added
            // only when none is present.
            if (boxCld == null)
            {
                boxCld = gameObject.AddComponent<BoxCollider>();
            }
            // Vertices are recomputed first because freshBoxColliderPosition places the centre
            // from _vertices[0].
            judgeVertices();
            freshBoxColliderPosition();
        }

        private void freshBoxColliderPosition()
        {
            if (boxCld != null)
            {
                Vector3 tempCeterSize = boxCld.size;
                // Size is in local units before this object's scale, matching the gizmo rectangle.
                tempCeterSize.x = _maxWidth;
                tempCeterSize.y = _maxHeight;
                boxCld.size = tempCeterSize;

                tempCeterSize = boxCld.center;
                // The centre is the maximum size times (0.5 + corner 0): a Center pivot gives
                // (0,0), and TopLeft with 640 by 320 gives (320,-160), so the box spans x 0..640
                // and y -320..0.
                tempCeterSize.x = _maxWidth * (0.5f + _vertices[0].x);
                tempCeterSize.y = _maxHeight * (0.5f + _vertices[0].y);
                boxCld.center = tempCeterSize;
            }
        }

        Vector3 _oldPos;

        public override void OnRedMouseDown(Vector3 mousePosition)
        {
            // Stores the press point so the first move measures its delta from here.
            _oldPos = mousePosition;
        }

        public override void OnRedMouseUp(Vector3 mousePosition)
        {
        }

        float curY;
        public override void OnRedMouseMove(Vector3 mousePosition)
        {
            

            // curY accumulates over every drag and is not reset on press or release, so the scroll
            // position carries over between drags. For example, a total y change of 32 with
            // _maxHeight 320 gives an offset of (0,-0.1) on both children.
            curY += mousePosition.y - _oldPos.y;
            if (backSysFontText != null)
            {
                backSysFontText.offSet = new Vector2(0, -curY / _maxHeight);
            }

            if (frontSysFontText != null)
            {
                frontSysFontText.offSet = new Vector2(0, -curY / _maxHeight);
            }
            
            // Advances the reference point so each move adds only its own delta.
            _oldPos = mousePosition;
        }
        #endregion


    }
