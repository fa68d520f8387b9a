/*
 * Renders a single-line text label as a mesh of textured quads, one per non-space character,
 * sampled from a FontCache atlas. Property setters store their value and call UpdateText, which
 * requests every glyph from the cache, scales atlas rectangles by the ratio of the requested size
 * to the font's native size, lays the quads left to right, records the overall size and shifts all
 * vertices to the chosen anchor. When multi-language is enabled, Start and Localize replace the
 * text with the LanguageManager entry for the key, which goes through the same rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using UIEditor.Core;

namespace UIEditor.BMFont
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    public sealed class LabelBM : Node.VisualNode, Node.ILanguage
    {
        /// <summary>
        /// Extra gap after each glyph in the font's native units; it is multiplied by the size
        /// coefficient like every other horizontal measure.
        /// </summary>
        [SerializeField]
        private float _charSpace = 0;
        [SerializeField]
        private MeshFilter _meshFilter = null;
        [SerializeField]
        private Shader _shader = null;
        [SerializeField]
        private TextAnchor _anchor = TextAnchor.MiddleCenter;
        [SerializeField]
        private FontCache _font = null;
        /// <summary>
        /// Width and height of the laid-out text in mesh units, written by UpdateText and read by
        /// UpdateAchor to place the anchor.
        /// </summary>
        [SerializeField]
        private Vector2 _size = Vector2.zero;
        [SerializeField]
        private string _text = string.Empty;
        [SerializeField]
        private int _fontSize = 50;
        [SerializeField]
        private string _fontName = string.Empty;
        [SerializeField]
        private bool _allowMultiLanguage = false;
        [SerializeField]
        private string _keyLanguage = string.Empty;
        private string _languageText = string.Empty;
        /// <summary>
        /// шрифт надписи
        /// </summary>
        public FontCache Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// Наименование шрифта надписи. Имя состоит из префикса объекта,
        /// в котором находится шрифт и наименования, через "/".
        /// </summary>
        public string FontName
        {
            get { return _fontName; }
            set { _fontName = value; }
        }

        /// <summary>
        /// Текст надписи
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                UpdateText();
            }
        }

        /// <summary>
        /// Шейдер для отображения текста
        /// </summary>
        public Shader Shader
        {
            get { return _shader; }
            set
            {
                _shader = value;
                // A new material is created on every assignment, so the atlas texture is bound
                // again by the UpdateText call that follows.
                GetComponent<Renderer>().material = new Material(_shader);
                UpdateText();
            }
        }

        /// <summary>
        /// Размер шрифта
        /// </summary>
        public int FontSize
        {
            get { return _fontSize; }
            set
            {
                // Zero or negative sizes are ignored and leave the mesh untouched.
                if (value > 0)
                {
                    _fontSize = value;
                    UpdateText();
                }
            }
        }

        /// <summary>
        /// Точка привязки
        /// </summary>
        public TextAnchor Anchor
        {
            get { return _anchor; }
            set
            {
                _anchor = value;
                UpdateText();
            }
        }

        /// <summary>
        /// Отступ между буквами.
        /// </summary>
        public float CharSpace
        {
            get { return _charSpace; }
            set
            {
                _charSpace = value;
                UpdateText();
            }
        }

        void Start()
        {
            // Swaps the text only when multi-language is on and a key is set; otherwise the
            // serialized text stays until a setter rebuilds the mesh.
            Localize();
        }
        #region МЕТОДЫ
        /// <summary>
        /// Обновляет текст, измененный в редакторе. Рекомендуется использовать только
        /// в редакторе.
        /// </summary>
        public void UpdateText()
        {
            // With no font assigned, the cache is looked up by _fontName through the factory and
            // kept for later calls.
            if (_font == null)
            {
                _font = FontFactory.Instance.GetFontCacheByName(_fontName);
            }
            List<CharTexture> chars = new List<CharTexture>();
            List<int> emptyChars = new List<int>();
            int glyphCount = 0;
            foreach (char c in _text)
            {
                // Spaces get no quad; each records the index of the glyph that follows it, so "A
                // B" stores index 1 twice and B is pushed right by two space widths.
                if (c == ' ')
                {
                    emptyChars.Add(glyphCount);
                    continue;
                }
                chars.Add(_font.GetCharTexture(c));
                glyphCount++;
            }

            //Назначаем текстуру шрифта
            GetComponent<Renderer>().material.SetTexture("_MainTex", _font.Texture);
            // The atlas is bound and measured only after every glyph has been requested, because
            // any request may rebuild the atlas into a new texture with new placements.
            Vector2 texSize = new Vector2(_font.Texture.width, _font.Texture.height);
            //Вычисляем необходимый коэффициент, чтобы шрифт соответствовал минимальному
            float fCoef = (float)_fontSize / (float)_font.Font.FontSize;
            //Вычисляем пробел
            float spaceW = _font.Font.FontSize / 2f * fCoef;
            //Собираем mesh
            int length = chars.Count;
            // Four vertices and six triangle indices per glyph. With _fontSize 50 and a native
            // size of 25, fCoef is 2 and a space is 25 / 2 * 2 = 25 units wide.
            Vector2[] uv1 = new Vector2[4 * length];
            Vector2[] uv2 = new Vector2[4 * length];
            Vector3[] verts = new Vector3[4 * length];
            int[] triangles = new int[6 * length];
            //Сдвиги по осям и верхняя граница
            float lx = 0;
            // lx is the pen position along x; ly ends as the tallest scaled glyph rect and becomes
            // the label height.
            float ly = 0;

            for (int i = 0; i < length; i++)
            {
                // Consumes every space recorded before glyph i; Remove drops one occurrence at a
                // time, so repeated spaces each add spaceW.
                while (emptyChars.Contains(i))
                {
                    lx += spaceW;
                    emptyChars.Remove(i);
                }
                //Текущий сдвиг по x
                int ax = 1;

                //Прямоугольник символа в атласе
                Rect rAtlas = chars[i].Rect;
                // The sampled region is inset by ax = 1 pixel on each side. For a 20 by 30 rect at
                // (10, 0) in a 64 by 64 atlas, the UV size is 18/64 by 28/64 and the offset is
                // 11/64, 1/64.
                Vector2 lSizeChar = new Vector2((rAtlas.width - ax * 2) / texSize.x,
                                                 (rAtlas.height - ax * 2) / texSize.y);
                Vector2 uvCharOffset = new Vector2((rAtlas.x + ax) / texSize.x,
                                                   (rAtlas.y + ax) / texSize.y);
                //Индексы треугольников
                triangles[i * 6] = 0 + i * 4;
                // Each quad's corners run bottom-left, top-left, top-right, bottom-right, and the
                // quad is drawn as triangles 0-1-2 and 0-2-3.
                triangles[i * 6 + 1] = 1 + i * 4;
                triangles[i * 6 + 2] = 2 + i * 4;
                triangles[i * 6 + 3] = 0 + i * 4;
                triangles[i * 6 + 4] = 2 + i * 4;
                triangles[i * 6 + 5] = 3 + i * 4;
                //Расчитываем текущие точки текстуры шрифта (UV)
                uv1[i * 4] = new Vector2(uvCharOffset.x,
                                         uvCharOffset.y);

                uv1[i * 4 + 1] = new Vector2(uvCharOffset.x,
                                             uvCharOffset.y + lSizeChar.y);

                uv1[i * 4 + 2] = new Vector2(uvCharOffset.x + lSizeChar.x,
                                             uvCharOffset.y + lSizeChar.y);

                uv1[i * 4 + 3] = new Vector2(uvCharOffset.x + lSizeChar.x,
                                             uvCharOffset.y);

                // The second UV set spans 0 to 1 across each glyph regardless of where it sits in
                // the atlas.
                uv2[i * 4] = new Vector2(0, 0);
                uv2[i * 4 + 1] = new Vector2(0, 1);
                uv2[i * 4 + 2] = new Vector2(1, 1);
                uv2[i * 4 + 3] = new Vector2(1, 0);

                // Scaling happens only after the UVs are computed, because they need the rect in
                // atlas pixels.
                rAtlas.width *= fCoef;
                rAtlas.height *= fCoef;

                //Координаты точек в позиции
                verts[i * 4] = new Vector3(0 + lx, 0, 0);
                // Quads are 3 units narrower and shorter than the scaled rect; a 20 by 30 rect at
                // fCoef 2 gives a 37 by 57 quad starting at the pen position.
                verts[i * 4 + 1] = new Vector3(0 + lx, rAtlas.height - 3f, 0);
                verts[i * 4 + 2] = new Vector3(rAtlas.width + lx - 3f, rAtlas.height - 3f, 0);
                verts[i * 4 + 3] = new Vector3(rAtlas.width + lx - 3f, 0, 0);
                // The pen advances by the quad width plus the scaled character spacing, so
                // neighbouring quads touch when _charSpace is 0.
                lx += rAtlas.width - 3f;
                lx += _charSpace * fCoef;
                ly = Mathf.Max(ly, rAtlas.height);
            }
            // Spaces after the last glyph are left in the list.
            lx += spaceW * emptyChars.Count;

            // The spacing added after the last glyph is taken back out; the height is the
            // untrimmed scaled rect height, not the 3-unit-shorter quad.
            _size = new Vector2(lx - _charSpace * fCoef, ly);
            // Must run after _size is set, since the anchor offset is a fraction of it.
            UpdateAchor(ref verts);

            // A new Mesh replaces the previous one on every rebuild.
            _meshFilter = gameObject.GetComponent<MeshFilter>();
            _meshFilter.mesh = new Mesh
            {
                vertices = verts,
                uv = uv1,
                triangles = triangles,
                uv2 = uv2
            };
        }

        /// <summary>
        /// Shifts all vertices by the anchor's fraction of _size, so that point of the text lands
        /// on the local origin. With MiddleCenter and a size of 100 by 40, every vertex moves by
        /// (-50, -20).
        /// </summary>
        private void UpdateAchor(ref Vector3[] vert)
        {
            Vector2 aPos = new Vector2();
            switch (_anchor)
            {
                case TextAnchor.UpperLeft: aPos = new Vector2(0, 1);
                    break;
                case TextAnchor.UpperCenter: aPos = new Vector2(0.5f, 1);
                    break;
                case TextAnchor.UpperRight: aPos = new Vector2(1, 1);
                    break;
                case TextAnchor.MiddleLeft: aPos = new Vector2(0, 0.5f);
                    break;
                case TextAnchor.MiddleCenter: aPos = new Vector2(0.5f, 0.5f);
                    break;
                case TextAnchor.MiddleRight: aPos = new Vector2(1, 0.5f);
                    break;
                case TextAnchor.LowerLeft: aPos = new Vector2(0, 0);
                    break;
                case TextAnchor.LowerCenter: aPos = new Vector2(0.5f, 0);
                    break;
                case TextAnchor.LowerRight: aPos = new Vector2(1, 0);
                    break;
                // Any other value keeps (0, 0), leaving the lower-left corner of the text at the
                // origin.
                default:
                    break;
            }
            // The Vector2 result converts to a Vector3 with z = 0, so depth is never shifted.
            Vector3 off = Vector2.Scale(aPos, _size);
            for (int i = 0; i < vert.Length; i++)
            {
                vert[i] -= off;
            }
        }



      /// <summary>
      /// Локализовать/обновить текст
      /// </summary>
      public void Localize()
      {
         // Sets the text through the Text setter, so the mesh is rebuilt; a key missing from the
         // current language is shown as the key itself.
         if (_allowMultiLanguage && !string.IsNullOrEmpty(LanguageKey))
         {
            Text = LanguageManager.Instance.GetLocal(LanguageKey);
         }
      }
      #endregion

      #region ILanguage

      public bool AllowMultiLanguage
      {
         get { return _allowMultiLanguage; }
         set { _allowMultiLanguage = value; }
      }

      public string LanguageKey
      {
         get { return _keyLanguage; }
         set { _keyLanguage = value; }
      }

      public string LanguageText
      {
         get { return _languageText; }
         set
         {
            _languageText = value;
            // Goes through the Text setter so the mesh is rebuilt with the new string.
            Text = _languageText;
         }
      }
      #endregion


   }

}
