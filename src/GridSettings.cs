/*
 * Exposes grid and per-level cell look settings in the Inspector for the Grid on the same
 * GameObject. Levels 1 to 13 map to fixed colours, and size and row or column edits are forwarded
 * to that Grid. For a chosen level, getText loads text, colour and size into the public fields.
 * SetTextChanges and SetTextOptions apply those fields to every cell of that level and the preview
 * cell, then store them in Constant arrays and PlayerPrefs. Awake must run first so grid and
 * elements are set.
 */
using UnityEngine;
using Core;
using Node;
using System.Collections.Generic;
using Util;
using System.IO;

/// <summary>
/// Writes your grid settings on Inspector window.
/// Controls grid size, cell colors and texts.
/// </summary>
public class GridSettings : MonoBehaviour
{
    private Grid grid;
    public int width = 4, height = 4;
    public Material material;

    private List<List<Cell>> elements = new List<List<Cell>>();

    public int level;

    public Color materialColor = Color.white;

    [SerializeField]
    public Color IlluminatedLevelUp = new Color( 1f, 1f, 1f, 1f );
    [SerializeField]
    public Color CellColor0 = new Color( 0.8f, 0.75f, 0.7f, 1f );
    [SerializeField]
    public Color CellColor1 = new Color( 0.933f, 0.894f, 0.855f, 1f);
    [SerializeField]
    public Color CellColor2 = new Color( 0.929f, 0.878f, 0.784f, 1f ); 
    [SerializeField]
    public Color CellColor3 = new Color( 0.949f, 0.694f, 0.475f, 1f ); 
    [SerializeField]
    public Color CellColor4 = new Color( 0.961f, 0.584f, 0.388f, 1f );
    [SerializeField]
    public Color CellColor5 = new Color( 0.965f, 0.486f, 0.373f, 1f ); 
    [SerializeField]
    public Color CellColor6 = new Color( 0.965f, 0.369f, 0.231f, 1f ); 
    [SerializeField]
    public Color CellColor7 = new Color( 0.929f, 0.812f, 0.447f, 1f ); 
    [SerializeField]
    public Color CellColor8 = new Color( 0.976f, 0.8f, 0.38f, 1f );
    [SerializeField]
    public Color CellColor9 = new Color( 0.894f, 0.718f, 0.353f, 1f );
    [SerializeField]
    public Color CellColor10 = new Color( 0.9f, 0.664f, 0.138f, 1f );
    [SerializeField]
    public Color CellColor11 = new Color( 0.925f, 0.592f, 0.141f, 1f );
    [SerializeField]
    public Color CellColor12 = new Color( 0.79f, 0.424f, 0.012f, 1f );
    [SerializeField]
    public Color CellColor13 = new Color( 0.2f, 0.2f, 0.2f, 1f );

    public static object[] textFont = new object[13];

    public Color GetCellBackColor()
    {
        return CellColor0;
    }

    /// <summary>
    /// Level 0, negative levels and levels above 13 all fall through to CellColor0, the same colour
    /// GetCellBackColor returns.
    /// </summary>
    public Color GetCellColor(int level)
    {
        switch (level)
        {
            case 1: return CellColor1;
            case 2: return CellColor2;
            case 3: return CellColor3;
            case 4: return CellColor4;
            case 5: return CellColor5;
            case 6: return CellColor6;
            case 7: return CellColor7;
            case 8: return CellColor8;
            case 9: return CellColor9;
            case 10: return CellColor10;
            case 11: return CellColor11;
            case 12: return CellColor12;
            case 13: return CellColor13;
        }
        return CellColor0;
    }

    public void LevelUp()
    {
    }
    public void LevelDown()
    {
        if (GMDataMngr.GameProgress.Level > 1) { GMDataMngr.GameProgress.Level--; }
    }

    /// <summary>
    /// At the first character that is neither a digit nor a to f in either case, the whole text
    /// becomes the material colour's hex. The scan then resumes at index 11 of that new text. For
    /// example, "12zz" is replaced, while "" and "a0F3" are returned unchanged.
    /// </summary>
    public string HexCheck(string text)
    {
        for (var i = 0; i < text.Length; i++)
        {
            if (!char.IsDigit(text[i]))
            {
                if (text[i] < 'a' || text[i] > 'f')
                {
                    if (text[i] < 'A' || text[i] > 'F')
                    {
                        text = materialColor.ToHex();
                        i = 10;
                    }
                }
            }
        }
        return text;
    }

    /// <summary>
    /// Recreate with the new size
    /// </summary>
    /// <param name="w">new width</param>
    /// <param name="h">new height</param>
    public void Recreate(int w, int h)
    {
        // All three calls go to the shared Grid.Instance rather than the cached grid. Deletion
        // comes before resizing and rebuilding.
        Grid.Instance.DeleteGrid();
        Grid.Instance.optimalCellSize();
        Grid.Instance.Create();
    }

    /// <summary>
    /// Move grid to center or optimization position
    /// </summary>
    public void Centroid()
    {
        grid.optimalCellSize();
        grid.Centroid();
    }

    /// <summary>
    /// Add row to grid
    /// </summary>
    public void AddRow()
    {
        grid.AddRow();
    }

    /// <summary>
    /// Add column to grid
    /// </summary>
    public void AddColumn()
    {
        grid.AddColumn();
    }

    /// <summary>
    /// Remove row from graid
    /// </summary>
    public void RemoveRow()
    {
        grid.RemoveRow();
    }

    /// <summary>
    /// Remove column from graid
    /// </summary>
    public void RemoveColumn()
    {
        grid.RemoveColumn();
    }
    /// <summary>
    /// Set new size to grid
    /// </summary>
    /// <param name="w">new grid width</param>
    /// <param name="h">new grid height</param>
    public void SetNewSize(int w, int h)
    {
        // Each dimension is clamped to at least 1 and to the Constant maximum, so 0 becomes 1.
        // elements is refreshed afterwards so later level lookups see the resized cells.
        float columns = Mathf.Clamp(w, 1, Constant.maxGridx); 
        float rows = Mathf.Clamp(h, 1, Constant.maxGridy);

        grid.SetSize(new Vector2(columns, rows));
        elements = grid.Cells;
    }

    public void SetTextChanges(int levl)
    {
        var elm = getOneLevelElements(levl);
        for (var j = 0; j < elm.Count; j++)
        {
            // Decodes the index from getOneLevelElements. With 4 rows, cell [1][2] was stored as 1
            // + 2·4 = 9, which gives 9 % 4 = 1 and 9 / 4 = 2. The division is already integer, so
            // CeilToInt leaves it unchanged.
            int i = elm[j] % elements.Count;
            int ii = Mathf.CeilToInt(elm[j] / elements.Count);
            elements[i][ii].textMesh.text = text;
            // The text length indexes recomendedFontSize, so each length used needs an entry
            // there. If no cell has this level, textSize keeps its earlier value.
            textSize = (int)(Core.Grid.CellSize.y * Constant.recomendedFontSize[text.Length]);
            elements[i][ii].textMesh.fontSize = textSize;
        }
        Constant.texts[levl] = text;
        PlayerPrefs.SetString("text_" + levl, text);
        // Storing size divided by cell height lets getText rebuild the pixel size for any later
        // cell height.
        Constant.textSizeCoefs[levl] = textSize / Core.Grid.CellSize.y;
        PlayerPrefs.SetFloat("textSize_" + levl, textSize / Core.Grid.CellSize.y);
        // The preview cell is picked by the level field, while the stored data is keyed by levl.
        grid.PreviewCells[level].textMesh.text = text;
        // The preview size scales the coefficient by screen width over maxCellLevel: 0.5 × 1080 /
        // 12 gives 45.
        grid.PreviewCells[level].textMesh.fontSize = (int)(Constant.textSizeCoefs[levl] * Screen.width / Constant.maxCellLevel);
    }

    public void SetTextOptions(int levl)
    {
        var elm = getOneLevelElements(levl);
        for (var j = 0; j < elm.Count; j++)
        {
            int i = elm[j] % elements.Count;
            int ii = Mathf.CeilToInt(elm[j] / elements.Count);
            elements[i][ii].textMesh.fontSize = textSize;
            elements[i][ii].textMesh.color = textColor;
        }
        Constant.textColors[levl] = textColor;
        // The colour is persisted as four separate floats per level.
        PlayerPrefs.SetFloat("textColor_r_" + levl, textColor.r);
        PlayerPrefs.SetFloat("textColor_g_" + levl, textColor.g);
        PlayerPrefs.SetFloat("textColor_b_" + levl, textColor.b);
        PlayerPrefs.SetFloat("textColor_a_" + levl, textColor.a);
        Constant.textSizeCoefs[levl] = textSize / Core.Grid.CellSize.y;
        PlayerPrefs.SetFloat("textSize_" + levl, textSize / Core.Grid.CellSize.y);
        grid.PreviewCells[level].textMesh.fontSize = (int)(Constant.textSizeCoefs[levl] * Screen.width / Constant.maxCellLevel);
        grid.PreviewCells[level].textMesh.color = textColor;
    }

    public List<int> getOneLevelElements(int levl)
    {
        var result = new List<int>();
        for (var i = 0; i < elements.Count; i++)
        {
            for (var j = 0; j < elements[i].Count; j++)
            {
                // Each match is encoded as row plus column times row count, which the text setters
                // decode.
                if (elements[i][j].level == levl) { result.Add(i + j * elements.Count); }
            }
        }
        return result;
    }

    public void FontSetPreview(int l)
    {
        for (var i = 0; i < elements.Count; i++)
        {
            for (var j = 0; j < elements[i].Count; j++)
            {
                if (elements[i][j].level == l)
                {
                    elements[i][j].textMesh.font = (Font)textFont[l];
                    // The renderer gets the font's own material so glyphs draw from that font's
                    // texture. l must lie within textFont's 13 slots.
                    elements[i][j].textMesh.GetComponent<Renderer>().material = elements[i][j].textMesh.font.material;
                }
            }
        }
    }

    public void getF()
    {
        // Reads the stored paths for Font_0 up to and including the current level.
        for (var i = 0; i <= level; i++)
        {
            var r = new System.IO.StreamReader(PlayerPrefs.GetString(("Font_" + i)));
            r.Close();
        }
    }
    public void getText(int levl)
    {
        elements = grid.Cells;

        text = Constant.texts[levl];
        textColor = Constant.textColors[levl];
        // Converts the saved coefficient back to pixels for the current cell height.
        textSize = (int)(Constant.textSizeCoefs[levl] * Core.Grid.CellSize.y);
        FontSetPreview(levl);
        previewWatcher.transform.position = new Vector3(grid.PreviewCells[level].transform.position.x, grid.PreviewCells[level].transform.position.y, -10);
        // The preview camera size shrinks as maxCellLevel grows and widens with the screen aspect;
        // the result is computed in floating point.
        previewWatcher.orthographicSize = 100f * Screen.width / (Screen.height * Constant.maxCellLevel);
    }

    public void setScore(int depth)
    {
        // The score is stored under the level field, and the modifier under the depth argument.
        Constant.Score[level] = score;
        PlayerPrefs.SetFloat("score_" + level, score);
        Constant.Modifier[depth] = modifier;
        PlayerPrefs.SetFloat("modifier_" + depth, modifier);
    }

    void Awake()
    {
        // grid must be set before SetNewSize, which uses it to resize and refresh elements.
        grid = GetComponent<Grid>();
        elements = grid.Cells;

        prefab = Loader.GetPrefab("Cell");
        SetNewSize(width, height);
    }

    /// <summary>
    /// textSize, text and textColor are the working values that the two text setters apply.
    /// </summary>
    public int textSize;
    public int depth;
    public string materialName;
    public string hexColor;
    public Texture2D picture;
    public float score;
    public float modifier;

    public string text;
    public Color textColor;

    public GameObject prefab;
    public RenderTexture preview;
    public Camera previewWatcher;
}
