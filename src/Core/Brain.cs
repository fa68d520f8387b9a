using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Node;

namespace Core
{
    class Brain
    {
        public Brain() { }
        /// <summary>
        /// Created once, when the type is first used.
        /// </summary>
        private static readonly Brain _instance = new Brain();

        public static Brain Instance
        {
            get { return _instance; }
        }

        public static Color[] Colors {
            get{return Constant.colors;}
        }

        public static Color RandColor()
        {
            return Constant.colors[UnityEngine.Random.Range(0, Constant.colors.Length)];
        }

        public static string RandFigure()
        {
            return Constant.Figures[UnityEngine.Random.Range(0, Constant.Figures.Length)];
        }

        public void Fill() {
            List<List<Cell>> board = Grid.Instance.Cells;

            // Four placement attempts; an attempt does nothing when the board has no free cell.
            for (int i = 0; i < 4; i++) {
                // The integer overload excludes the upper bound, so level is always 1 or 2.
                int level = Mathf.CeilToInt(UnityEngine.Random.Range(1, 3));

                // Rebuilt on every pass so the cell filled by the previous pass is no longer
                // offered.
                List<int> freeLogicPoss = FindFreeLogicPos();

                if (freeLogicPoss.Count > 0) {
                    // The integer overload excludes the upper bound, so Count 5 gives 0..4, each alike.
                    int logicPos = freeLogicPoss[UnityEngine.Random.Range(0, freeLogicPoss.Count)];

                    // Inverse of the encoding in FindFreeLogicPos: with 4 rows, pos 9 is row 1,
                    // column 2.
                    int row = logicPos % board.Count;
                    int col = Mathf.CeilToInt((logicPos / board.Count));

                    board[row][col].level = level;
                    board[row][col].textMesh.text = Constant.texts[level];
                    board[row][col].textMesh.color = Constant.textColors[level];
                    board[row][col].textMesh.fontSize = (int)(Grid.CellSize.y * Constant.textSizeCoefs[level]);
                    board[row][col].visible = true;
                }
            }
        }

        public List<int> FindFreeLogicPos() {
            List<List<Cell>> board = Grid.Instance.Cells;

            //find free positions
            List<int> poss = new List<int>();

            for (int i = 0; i < board.Count; i++) {
                for (int j = 0; j < board[i].Count; j++) {
                    if (!board[i][j].visible) {
                        // Encoded as row + column * rowCount; Fill decodes it the same way.
                        poss.Add(i + j * board.Count);
                    }
                }
            }

            return poss;
        }

        public static void Fill(Node.Cell cell) { }

        /// <summary>
        /// Calculate coord in grid by logicPos=[0..(size.x * size.y)] where size is grid dimension
        /// </summary>
        /// <param name="pos">Logic position of cell in grid</param>
        /// <param name="size">Dimension of grid</param>
        public static UnityEngine.Vector2 GetCoord(int pos, UnityEngine.Vector2 size) {
            UnityEngine.Vector2 coord = UnityEngine.Vector2.zero;

            // Width 4, pos 9 gives x 1, y 2.
            coord.x = pos % size.x;
            coord.y = (pos - coord.x) / size.x;

            return coord;
        }

        private static int shift = 0;

        public static UnityEngine.Vector2 HexCoord(int pos, UnityEngine.Vector2 size) {
            UnityEngine.Vector2 coord = UnityEngine.Vector2.zero;

            // The last column of an even row is remapped from the end of the grid, one place further
            // back for each even row. For a 4x3 grid, pos 3 yields 10, which is (2,2), and pos 11
            // yields 9.
            bool rightEdgeId = pos % size.x == (size.x - 1) && (((pos / (int)size.x) & 1) == 0);
            shift = rightEdgeId ? (pos / (int)size.x) / 2 + 1 : shift;
            pos = rightEdgeId ? (int)(size.x * size.y - shift - 1) : pos;

            coord.x = pos % size.x;
            coord.y = (pos - coord.x) / size.x;

            return coord;
        }

        public static int GetCoord(UnityEngine.Vector2 pos, int width, bool rowMajor = true) {
            // Inverse of GetCoord in row-major order: width 4, (1,2) gives 9.
            return rowMajor ? (int)(width * pos.y + pos.x) : (int)(width * pos.x + pos.y);
        }

        /// <summary>
        /// Define cell's next
        /// </summary>
        /// <param name="OriginCoord">Origin cell's coord</param>
        /// <param name="NextCoord">Next cell's coord</param>
        public static bool IsNext(UnityEngine.Vector2 OriginCoord, UnityEngine.Vector2 NextCoord)
        {
            float distance = UnityEngine.Vector2.Distance(OriginCoord, NextCoord);
            // Zero distance excludes the cell itself. The 1.5 cell limit includes diagonals and
            // excludes cells two steps away.
            return distance > 0 && distance < 1.5f * Grid.CellSize.x;//~sqrt(2)
        }
    }
}
