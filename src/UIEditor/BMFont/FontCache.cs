/*
 * Builds and maintains a single RGBA texture atlas of character images produced on demand by the
 * serialized font source. Characters are added lazily through GetCharTexture: each new one is
 * rendered to its own texture, its area is added to a running total, and it is packed into the
 * current NodeGraph and copied into the atlas when there is room. When there is no graph yet, no
 * atlas texture, or the glyph does not fit, ConvertAllCharToTexture sizes a new atlas from the
 * total area and repacks every cached character from scratch.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

namespace UIEditor.BMFont
{
   public class FontCache : MonoBehaviour
   {
      private Texture2D _texture;
      /// <summary>
      /// Every character requested so far with its rendered image; that image's pixels are what get
      /// copied into the atlas at the placed rect.
      /// </summary>
      private Dictionary<char, CharTexture> _mapChar = new Dictionary<char,CharTexture>();
      [SerializeField]
      private string _name = "default";
      /// <summary>
      /// Sum of width times height of all rendered glyphs in pixels; CalcAtlasSize turns it into
      /// atlas dimensions, and it rises by 10% whenever a full repack runs out of room, so it only
      /// grows.
      /// </summary>
      private float _squareChars = 0;
      /// <summary>
      /// Packing tree for the current atlas; it stays null until the first full rebuild, which is
      /// what AddChar checks to decide whether a rebuild is needed.
      /// </summary>
      private NodeGraph _graph = null;
      [SerializeField]
      private FontBorder _font = null;


      public Texture2D Texture
      {
         get { return _texture; }
      }

      public string Name
      {
         get { return _name; }
      }

      public IFontChar Font
      {
         get { return _font; }
      }

      /// <summary>
      /// Returns the cached glyph for c, rendering and packing it first on a miss; the call can
      /// replace Texture with a new atlas, so callers should read Texture only after all their
      /// lookups.
      /// </summary>
      public CharTexture GetCharTexture(char c)
      {
         //Проверка на неопределеный characters
         if (!_mapChar.ContainsKey(c) || _mapChar[c] == null)
         {
            AddChar(c);
         }
         return _mapChar[c];
      }

      private void AddChar(char c)
      {
         // Glyphs can't be rendered without the serialized font source, so a lookup with no font
         // set fails here before anything is cached.
         if (_font == null)
         {
            throw new MissingReferenceException("AddChar must be include char object");
         }
         CharTexture charTex = new CharTexture(c, _font.CharToTexture(c));
         _mapChar.Add(c, charTex); 

         //Увеличиваем коэффициент для вычисления размера текстуры
         _squareChars += charTex.Texture.width *  charTex.Texture.height;

         //Если графы еще нет - сделай новый шрифт
         if (_graph == null)
         {
            ConvertAllCharToTexture();
            return;
         }

         //Если получается добавить новый символ в текстуру, то гуд,
         //иначе придется пересоздать шрифт.
         if (_graph.Insert(ref charTex))
         {
            //А не null ли у нас текстура?
            if (_texture == null)
            {
               ConvertAllCharToTexture();
               return;
            }
            // The glyph fit into free space of the current tree, so only its rectangle is copied
            // into the atlas and the other glyphs stay where they are.
            _texture.SetPixels((int)charTex.Rect.x, (int)charTex.Rect.y,
                               (int)charTex.Rect.width, (int)charTex.Rect.height,
                               charTex.Texture.GetPixels(0, 0,
                                                         (int)charTex.Rect.width,
                                                         (int)charTex.Rect.height)
                              );
            _texture.Apply();
         }
         else
         {
            //Сгенерировать текстуру по новой
            ConvertAllCharToTexture();
         }
      }

      public void ConvertAllCharToTexture()
      {
            Vector2 Atlas_size = CalcAtlasSize(_squareChars);
            _graph = new NodeGraph(new Rect(0, 0, Atlas_size.x, Atlas_size.y));
            if (_texture != null)
            {
               // The old atlas is destroyed before it is replaced because every placement is
               // recomputed and nothing from it is reused.
               DestroyImmediate(_texture);
            }
            _texture = new Texture2D((int)Atlas_size.x, (int)Atlas_size.y, TextureFormat.RGBA32, false);
            _texture.Apply();

            //Раскладываем по текстурам
            foreach (KeyValuePair<char, CharTexture> node in _mapChar)
            {
               CharTexture charTex = node.Value;
               // If any glyph doesn't fit, the estimated area grows by 10% and the whole build
               // restarts with a fresh tree and texture, repeating until every glyph fits.
               if (_graph.Insert(ref charTex) == false)
               {
                  _squareChars *= 1.1f; 
                  ConvertAllCharToTexture();
                  return;
               }
               _texture.SetPixels((int)charTex.Rect.x, (int)charTex.Rect.y,
                                  (int)charTex.Rect.width, (int)charTex.Rect.height,
                                  charTex.Texture.GetPixels(0, 0,
                                                            (int)charTex.Rect.width,
                                                            (int)charTex.Rect.height)
                                 );
            }
            //Применяем изменния
            _texture.Apply();


      }

      /// <summary>
      /// Doubles the sides alternately, height variable first, from 32 by 32 until the area reaches
      /// 1.18 times the glyph area. For square 1000, 1180 exceeds 1024, so numY becomes 64 and 64
      /// by 32 = 2048 suffices, giving width 64 and height 32.
      /// </summary>
      private Vector2 CalcAtlasSize(float square)
      {
         //Ищем подходящий квадрат
         int numX = 32;
         int numY = 32;
         bool growX = false;

         while (numX * numY < square * 1.18f)
         {
            if (growX)
            {
               numX *= 2;
            }
            else
            {
               numY *= 2;
            }
            growX = !growX;
         }

         // numY is returned as the width, so the atlas is either square or twice as wide as it is
         // tall.
         return new Vector2(numY, numX);
      }

      public void SaveTextureToFile(string fullFileName)
      {
         SaveTextureToFile(_texture, fullFileName);
      }

      private void SaveTextureToFile(Texture2D tex, string fileName)
      { 
         Debug.Log(fileName);
         // The atlas is written as PNG bytes, and FileMode.Create overwrites any existing file at
         // the path.
         byte[] bytes = tex.EncodeToPNG();
         FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
         file.Write(bytes, 0, bytes.Length);
         file.Close();
      }
   }
}
