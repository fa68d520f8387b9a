/*
 * Runs a sliding-tile merge board as a Unity singleton component. It builds a column-major matrix
 * of cell objects and a parallel matrix of background cells, lays them out to fit the screen, and
 * restores levels and undo snapshots from PlayerPrefs. A player move goes through Move, which
 * changes levels logically and records source and target pairs. It then runs the
 * MoveCellsAnimation coroutine, which slides sprites, scores merges in MergedFindAndSet, clears
 * merge flags, spawns a tile and checks for game over. The undo history lives in LevelQueue,
 * indexed by backMovesCounter, and is shared by Move, SaveMove, the back-hint preview,
 * BackToPrevios and SaveField.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// Grid - game logic matrix of cells
    /// </summary>
    class Grid : MonoBehaviour
    {
        //ССЫЛКА на объект синглтона
        static Grid _instance;
        /// <summary>
        /// Синглтон <see cref="Grid"/>
        /// </summary>
        /// <value>Место хранения экземпляра этого класса</value>
        public static Grid Instance
        {
            get
            {
                // Awake assigns this, so any read before a Grid has woken returns null.
                return _instance;
            }
        }

        public GameObject testText;

        // Настройки с размерностью
        private GridSettings gridSettings;
        // Матрица 4х4
        private static Vector2 _size = new Vector2(Constant.curGridx, Constant.curGridy);

        /// <summary>
        /// Размеры клетки на экране
        /// </summary>
        private static Vector2 _cellSize;
        /// <summary>
        /// World-space size of the first cell's renderer, measured in Centroid and reused for every
        /// cell's collider and for text placement in CentroidByteText.
        /// </summary>
        private Vector2 CellRealSize;
        /// <summary>
        /// Размер Смещения
        /// </summary>
        private static Vector2 _sizeOffset;

        /// <summary>
        /// Grid dimensions in cells, kept in a static field shared by all instances and starting at
        /// Constant.curGridx by curGridy. The setter only stores the value, so the matrices must be
        /// resized separately, as AddRow, AddColumn, RemoveRow and RemoveColumn do.
        /// </summary>
        public static Vector2 Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// Размер клетки на экране
        /// </summary>
        public static Vector2 CellSize
        {
            // Filled by optimalCellSize and left at the zero vector until that runs.
            get { return _cellSize; }
        }

        /// <summary>
        /// Текущая матрица [x][y] длинной _size.x шириной _size.y Содержит матрицу с объектами Node.Cell матрица
        /// new Node.Cell[(int)_size.x][(int)_size.y];
        /// </summary>
        private List<List<Node.Cell>> _cells = new List<List<Node.Cell>>();
        /// <summary>
        /// Indexed [x][y]: the outer list holds columns, since Create adds one list per x.
        /// Cells.Count is therefore the column count used in the free-slot encoding of
        /// FindFreeLogicPos.
        /// </summary>
        public List<List<Node.Cell>> Cells
        {
            get { return _cells; }
            set { _cells = value; }
        }

        /// <summary>
        /// Number of undo snapshots taken, and the LevelQueue slot the next one goes into. Move
        /// writes the slot, MoveCellsAnimation raises the count after a move in which something
        /// moved, and BackToPrevios lowers it. On save it is held at Constant.maxBackMovesNumber -
        /// 1 by shifting the queue.
        /// </summary>
        public int backMovesCounter;
        /// <summary>
        /// Level snapshot taken at the start of the latest Move or SaveMove. The same list object
        /// is stored into LevelQueue, and BackToPrevios drops this reference after an undo.
        /// </summary>
        private List<List<int>> _previoscells;
        /// <summary>
        /// Стек предыдущих матриц уровней клеток
        /// </summary>
        public List<List<int>>[] LevelQueue = new List<List<int>>[16];
        /// <summary>
        /// предыдущая матрица слоты
        /// </summary>
        public List<List<int>> PreviosCellsLevels
        {
            get { return _previoscells; }
            set { _previoscells = value; }
        }
        /// <summary>
        /// Значения очков за ходы стека previos
        /// </summary>
        public float[] scoreQueue = new float[16];

        /// <summary>
        /// Уровни клеток до показа предыдущего хода
        /// </summary>
        private List<List<int>> nextCellsLevels = new List<List<int>>();

        public bool fullCapacity;
        /// <summary>
        /// Anchored position of the score bar, saved when the end view opens and restored when play
        /// resumes; null until EndGame first records it.
        /// </summary>
        public Vector3? scorePosition;

        /// <summary>
        /// Матрица фоновых клеток
        /// </summary>
        private List<List<Node.Cell>> _backCells = new List<List<Node.Cell>>();
        /// <summary>
        /// Матрица фоновых клеток
        /// </summary>
        public List<List<Node.Cell>> backCells
        {
            get { return _backCells; }
            set { _backCells = value; }
        }

        private List<Node.Cell> _previewCells = new List<Node.Cell>();
        public List<Node.Cell> PreviewCells
        {
            get { return _previewCells; }
            set { _previewCells = value; }

        }

        private Node.Cell NewCell = new Node.Cell();

        /// <summary>
        /// Список предыдуших положений клеток
        /// </summary>
        private List<Node.Cell> PreCells = new List<Node.Cell>();
        /// <summary>
        /// Список конечных для предыдщего списка
        /// </summary>
        private List<Node.Cell> NextCells = new List<Node.Cell>();

        /// <summary>
        /// Объединенные клетки
        /// </summary>
        private List<Node.Cell> MergedCells = new List<Node.Cell>();

        /// <summary>
        ///  Установка размера сетки
        /// </summary>
        /// <param name="vec">размеры сетки x на y</param>
        public void SetSize(Vector2 vec)
        {
            // Only updates the static Size; the cell objects and matrices are not touched here.
            Size = vec;
        }

        /// <summary>
        /// проверка вхождения точки в отображенную матрицу
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsPointInsideGrid(Vector2 point)
        {
            // An empty matrix, as before Create has run, counts as outside.
            if (Cells.Count > 0)
            {
                // The left and top edges come from the renderer bounds of Cells[0][0], and the
                // right and bottom edges from the last cell of the last column. The test is an
                // axis-aligned box spanning those two corner cells, with the row count read from
                // the first column.
                Vector2 leftTop = new Vector2(Cells[0][0].GetComponent<Renderer>().bounds.min.x, Cells[0][0].GetComponent<Renderer>().bounds.max.y);
                Vector2 rightBot = new Vector2(Cells[Cells.Count - 1][Cells[0].Count - 1].GetComponent<Renderer>().bounds.max.x, Cells[Cells.Count - 1][Cells[0].Count - 1].GetComponent<Renderer>().bounds.min.y);
                // The edges are inclusive, so a point exactly on the border counts as inside.
                if (point.x >= leftTop.x && point.x <= rightBot.x && point.y <= leftTop.y && point.y >= rightBot.y)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Апдейт рейта при достижении новых значений
        /// </summary>
        /// <param name="level"></param>
        public void UpdateRank(int level)
        {
            // The rank bonus depends on how far the merged cell's level exceeds the player's
            // Level. For example, with Level 3 a merged cell of level 6 gives a difference of 3
            // and adds 4 to curRank. Differences of zero or less, of 13, or above 13 add nothing.
            int dif_level = level - GMDataMngr.GameProgress.Level;
            switch (dif_level)
            {
                case 1:
                    {
                        SendMergeEvent(1);
                        break;
                    }
                case 2:
                    {
                        SendMergeEvent(2);
                        break;
                    }
                case 3:
                    {
                        SendMergeEvent(4);
                        break;
                    }
                case 4:
                    {
                        SendMergeEvent(6);
                        break;
                    }
                case 5:
                    {
                        SendMergeEvent(10);
                        break;
                    }
                case 6:
                    {
                        SendMergeEvent(15);
                        break;
                    }
                case 7:
                    {
                        SendMergeEvent(30);
                        break;
                    }
                case 8:
                    {
                        SendMergeEvent(100);
                        break;
                    }
                case 9:
                    {
                        SendMergeEvent(500);
                        break;
                    }
                case 10:
                    {
                        // A difference of 10 also raises a persisted counter and reports its
                        // stored value to a leaderboard before adding the bonus; a difference of
                        // 11 does the same with a second counter.
                        Constant.collected2048++;
                        PlayerPrefs.SetInt("collected2048", Constant.collected2048);
                        Assets.Sources.Data.SocialServicesHelper.ReportScoreToLeaderboard(PlayerPrefs.GetInt("collected2048"), "YOUR_LEADERBOARD_2048_ID");
                        SendMergeEvent(1000);
                        break;
                    }
                case 11:
                    {
                        Constant.collected4096++;
                        PlayerPrefs.SetInt("collected4096", Constant.collected4096);
                        Assets.Sources.Data.SocialServicesHelper.ReportScoreToLeaderboard(PlayerPrefs.GetInt("collected4096"), "YOUR_LEADERBOARD_4096_ID");
                        SendMergeEvent(2000);
                        break;
                    }
                case 12:
                    {
                        SendMergeEvent(3000);
                        break;
                    }
                case 13:
                    {
                        break;
                    }
            }
        }

        public void FindNewMerge()
        {
            // Passes the gap between the highest level reached and the player's Level to the
            // achievement check; MergedFindAndSet calls this right after raising curMaxLevel.
            int dif_level = Constant.curMaxLevel - GMDataMngr.GameProgress.Level;
            Assets.Sources.Data.SocialServicesHelper.CheckAchievementsDepth(dif_level);
        }

        public void SendMergeEvent(int level)
        {
            // The argument is an amount added to curRank, not a cell level, and the new total is
            // written to PlayerPrefs at once.
            Debug.Log("You reach Depth " + level);
			Constant.curRank += level;
            PlayerPrefs.SetInt("curRank", Constant.curRank);
        }
 
        /// <summary>
        /// Шаг слияния сетки с подсчетом очков
        /// </summary>
        public void MergedFindAndSet()
        {
            // A fresh list is made each call, so after a move MergedCells holds only that move's
            // merged cells; BackToPrevios and BackToPre read it to undo the merge visuals.
            MergedCells = new List<Node.Cell>();

            // Points earned in this step: each merged cell of level n adds 2^(n-1), so merges that
            // produce levels 3 and 4 add 4 + 8 = 12.
            float add = 0;

            foreach (var listLine in Cells)
            {
                foreach (var cell in listLine)
                {
                    // Move sets the merged flag on each cell that received a merge, and MergeReset
                    // clears it after this method, so scoring must run first.
                    if (cell.merged == true)
                    {
                        cell.PlayMergeCellAnimation();

                        // A new record level updates curMaxLevel before the depth achievement
                        // check, which reads it.
                        if (cell.level > Constant.curMaxLevel)
                        {
                            Constant.curMaxLevel = cell.level;
                            FindNewMerge();
                        }
                        UpdateRank(cell.level);
                        add += Mathf.Pow(2, cell.level - 1);
                        MergedCells.Add(cell);


                        // The combo grows by one per merged cell, so two merges in one move raise
                        // it by two. The mission fires only when the counter equals its needLevel
                        // exactly.
                        Constant.ComboCounter++;
                        if (MissionControler.Instance.combo.needLevel == Constant.ComboCounter)
                        {
                            MissionControler.Instance.IncreaseMission(MissionControler.Instance.combo);
                        }

                        //Миссия ячейка уровнем выше текущего
                        if (MissionControler.Instance.cellLevel.needLevel + 1 == cell.level)
                        {
                            // The cell-level mission counts a merge whose result is exactly one
                            // level above the mission's needLevel.
                            MissionControler.Instance.IncreaseMission(MissionControler.Instance.cellLevel);
                        }
                    }
                }
            }

            // add is zero only when no cell merged, because every merged cell adds a positive
            // power of two, so any move without a merge ends the combo.
            if (add == 0)
            {
                Constant.ComboCounter = 0;
            }

            // The combo is capped at 99.
            if (Constant.ComboCounter > 99)
            {
                Constant.ComboCounter = 99;
            }
            //Обновление combo
            GameManager.main_VC.game_VC.ComboText.text = "Combo x"+Constant.ComboCounter;
            if (Constant.ComboCounter > 0)
            {
                GameManager.main_VC.game_VC.ComboText.GetComponent<Animation>().Play();
            }
            // A new best combo is persisted and sent to the leaderboard. The achievement is
            // reported only on a new best of 15 or more.
            if (Constant.ComboCounter > Constant.ComboMax)
            {
                Constant.ComboMax = Constant.ComboCounter;
                PlayerPrefs.SetInt("ComboMax", Constant.ComboMax);
                Assets.Sources.Data.SocialServicesHelper.ReportScoreToLeaderboard(Constant.ComboMax, "YOUR_LEADERBOARD_COMBO_ID");
                if (Constant.ComboCounter >= 15)
                {
                    Social.ReportProgress("YOUR_ACHIEVEMENT_COMBO15_ID", 100.0f, (bool success) => {
                        Debug.Log(success);
                    });
                }
            }

            // The score is added once for the whole move and then saved.
            GameManager.main_VC.game_VC.ScoreAdd(add);
            Constant.SaveScore();
        }

        /// <summary>
        /// Перемещение [именно матрицы клеток, неитогового представления сетки] к [финальной матрице]
        /// </summary>
        /// <param name="cells">предыдущаяя матрица</param>
        /// <param name="targets">следующая матрица</param>
        /// <param name="speed">скорость</param>
        /// <param name="random">добавить клетку как итог анимации</param>
        /// <returns></returns>
        public IEnumerator MoveCellsAnimation(List<Node.Cell> cells, List<Node.Cell> targets, float speed, bool random)
        {

            // movedCount counts cells that have come within 0.05 units of their target on both x
            // and y; the loop ends once it reaches the number of cells.
            int movedCount = 0;
            // Start positions are kept so each sprite can snap back to its own slot after the
            // slide. End positions take the target's x and y, with z fixed at 9.9.
            List<Vector3> startPos = new List<Vector3>();
            List<Vector3> endPos = new List<Vector3>();
            foreach (Node.Cell cell in cells)
            {
                startPos.Add(cell.transform.position);
            }
            foreach (Node.Cell target in targets)
            {
                endPos.Add(new Vector3(target.transform.position.x, target.transform.position.y, 9.9f));
            }
            // The arrival flags are cleared first because they stay set from the previous
            // animation.
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].isAtTheEndPosition = false;
            }
            // The slide sound plays only when random is true, which Move passes and the undo
            // replay does not.
            if (cells.Count > 0 && random)
            {
                SoundManager.Active.PlayClip("slide");
            }

            // Each pass moves every unfinished cell by speed * Time.deltaTime toward its target
            // and then yields one frame. At speed 1000 and 30 frames per second, a cell covers up
            // to about 33 units per frame.
            while (movedCount < cells.Count)
            {
                for (int i = 0; i < cells.Count; i++)
                {
                    if (cells[i].isAtTheEndPosition == false)
                    {
                        if (Mathf.Abs(cells[i].transform.position.x - endPos[i].x) > 0.05f || Mathf.Abs(cells[i].transform.position.y - endPos[i].y) > 0.05f)
                        {
                            cells[i].transform.position = Vector3.MoveTowards(cells[i].transform.position, endPos[i], speed * Time.deltaTime);
                            if (Mathf.Abs(cells[i].transform.position.x - endPos[i].x) <= 0.05f)
                            {
                                if (Mathf.Abs(cells[i].transform.position.y - endPos[i].y) <= 0.05f)
                                {
                                    cells[i].isAtTheEndPosition = true;
                                    movedCount++;
                                }

                            }
                        }
                    }
                }
                yield return null;
            }
            // Once all cells arrive, one extra frame passes and each moved sprite jumps back to
            // its start slot. Move already changed the levels logically, so ChangeLevel on target
            // and source redraws the target with its new level and the emptied source with its
            // own.
            yield return null;
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].transform.position = startPos[i];
                targets[i].ChangeLevel(targets[i].level);
                cells[i].ChangeLevel(cells[i].level);
            }


            // Scoring reads the merged flags, so it runs before MergeReset clears them.
            MergedFindAndSet();
            MergeReset();

            // Only a real move with at least one moved cell spawns a tile, advances the undo
            // counter past the snapshot Move stored, and saves the grid.
            if (cells.Count > 0 && random)
            {
                ShowNewRandomCell();
                backMovesCounter++;
                Constant.SaveGrid();
            }
            // Game over is scheduled once, because EndOfGameDelay sets IsEndView immediately and a
            // later animation finishing during the delay sees it already set.
            if (!MovesAvailable())
            {
                if (!GameManager.main_VC.IsEndView)
                {
                    StartCoroutine(EndOfGameDelay());
                }
            }            
            // Releases the flag that Move raised, only after the animation and all follow-up
            // checks.
            GameManager.movingCells = false;
        }

        /// <summary>
        /// Пауза в конце игры для проигрывания анимации
        /// </summary>
        /// <returns></returns>
        private IEnumerator EndOfGameDelay()
        {
            // Set before the wait so the end view counts as pending during the one-second delay.
            GameManager.main_VC.IsEndView = true;

            yield return new WaitForSeconds(1);

            EndGame(true);
        }

        private void ShowNewRandomCell()
        {
            // Random.Range on floats returns a value in [Level - 0.9, Level + 0.1], and rounding
            // up gives Level for values up to Level and Level + 1 above it. With Level 3 the range
            // is 2.1 to 3.1, so about nine tenths of spawns are level 3 and one tenth level 4.
            int level = Mathf.CeilToInt(UnityEngine.Random.Range(GMDataMngr.GameProgress.Level - 0.9f, GMDataMngr.GameProgress.Level + 0.1f));
            Vector2 pos = getRandomCellPos();

            // (-1, -1) means there is no free slot, in which case nothing spawns.
            if (pos.x != -1 && pos.y != -1)
            {
                // Adding 0.1 before the cast keeps a float such as 2.9999 from truncating to 2.
                Cells[(int)(pos.x + 0.1f)][(int)(pos.y + 0.1f)].AppearCell(level);
            }
        }

        public Vector2 getRandomCellPos()
        {
            // Free slots arrive encoded as x + y * column count.
            List<int> freeCellInds = FindFreeLogicPos();
            if (freeCellInds.Count > 0)
            {
                int randomInd = freeCellInds[UnityEngine.Random.Range(0, freeCellInds.Count)];

                // Decoding reverses the encoding. With 4 columns, slot (2, 3) is 2 + 3 * 4 = 14,
                // which gives x = 14 % 4 = 2 and y = 14 / 4 = 3. The division is already an
                // integer division, so CeilToInt leaves it unchanged.
                int x = randomInd % Cells.Count;
                int y = Mathf.CeilToInt((randomInd / Cells.Count));

                return new Vector2(x, y);
            }
            return new Vector2(-1, -1);
        }

        /// <summary>
        /// Анимация Удаления
        /// </summary>
        public void StartDeleteCellAnimation()
        {

            // Plays the warning animation on every occupied cell (level above 0);
            // StopDeleteCellAnimation stops it on the same set.
            foreach (var listLine in Cells)
            {
                foreach (var cell in listLine)
                {
                    if (cell.level > 0)
                    {
                        cell.PlayFearAnimation();
                    }
                }
            }
        }

        public void StartChangeCellAlfaAnimation(int i, int j)
        {
            // Highlights only the occupied four neighbours of (i, j). The bounds come from
            // Constant.curGridx and curGridy rather than Size, so those constants must match the
            // matrix for the indices to stay valid.
            if (i + 1 < Constant.curGridx && Cells[i + 1][j].level > 0)
            {
                Cells[i + 1][j].PlayAlfaChangeAnimation();
            }
            if (i - 1 >= 0 && Cells[i - 1][j].level > 0)
            {
                Cells[i - 1][j].PlayAlfaChangeAnimation();
            }
            if (j + 1 < Constant.curGridy && Cells[i][j + 1].level > 0)
            {
                Cells[i][j + 1].PlayAlfaChangeAnimation();
            }
            if (j - 1 >= 0 && Cells[i][j - 1].level > 0)
            {
                Cells[i][j - 1].PlayAlfaChangeAnimation();
            }
        }

        public void StartAddCellAnimation()
        {

            // Back cells are made fully transparent before the empty cells animate;
            // StopAddCellAnimation sets their alpha back to 1.
            foreach (var backList in backCells)
            {
                foreach (var cell in backList)
                {
                    cell.SpriteBase.color = new Color(cell.SpriteBase.color.r, cell.SpriteBase.color.g, cell.SpriteBase.color.b, 0);
                }
            }
            foreach (var cellList in Cells)
            {
                foreach (var cell in cellList)
                {
                    // Only empty cells, with level 0 or below, get the animation.
                    if (cell.level <= 0)
                    {
                        cell.PlayBackAlfaChangeAnimation();
                    }
                }
            }
        }

        public void StartBackCellsAnimation()
        {
            // Saves the current levels in nextCellsLevels so StopUseBackHint can put them back,
            // then shows the most recent snapshot, LevelQueue[backMovesCounter - 1], in place.
            // backMovesCounter must be at least 1 here, or the index is -1.
            nextCellsLevels = new List<List<int>>();
            for (int i = 0; i < Cells.Count; i++)
            {
                var levelList = new List<int>();
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    levelList.Add(Cells[i][j].level);
                    Cells[i][j].level = LevelQueue[backMovesCounter - 1][i][j];
                    Cells[i][j].ChangeLevel(Cells[i][j].level);
                    Cells[i][j].PlayFadeOutAnimation();
                }
                nextCellsLevels.Add(levelList);
            }
        }

        public void StartRegressionAnimation()
        {
            foreach (var cellList in Cells)
            {
                foreach (var cell in cellList)
                {
                    // Marks the cells above the player's Level, the same ones CellRegresAnimation
                    // would lower.
                    if (cell.level > GMDataMngr.GameProgress.Level)
                    {
                        cell.PlayAlfaChangeAnimation();
                    }
                }
            }
        }

        public void StartSwapAnimation()
        {
            foreach (var cellList in Cells)
            {
                foreach (var cell in cellList)
                {
                    // Only occupied cells are marked.
                    if (cell.level > 0)
                    {
                        cell.PlayAlfaChangeAnimation();
                    }
                }
            }
        }

        public void StopChangeCellAnimation()
        {
            foreach (var cellList in Cells)
            {
                foreach (var cell in cellList)
                {
                    // Stops the alpha animation on every cell regardless of level.
                    cell.StopAlfaChangeAnimation();

                }
            }
        }

        public void StopUseBackHint()
        {
            for (int i = 0; i < Cells.Count; i++)
            {
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    // Restores the levels saved by StartBackCellsAnimation, which must have run
                    // earlier on a grid of the same size.
                    Cells[i][j].level = nextCellsLevels[i][j];
                    Cells[i][j].ChangeLevel(Cells[i][j].level);
                }
            }
            StopBackCellsAnimation();
        }

        public void StopBackCellsAnimation()
        {
            foreach (var cellList in Cells)
            {
                foreach (var cell in cellList)
                {
                    // Fades every cell back in, ending the fade-out started by
                    // StartBackCellsAnimation.
                    cell.PlayFadeInAnimation();
                }
            }
        }

        public void StopAddCellAnimation()
        {
            foreach (var cellList in Cells)
            {
                foreach (var cell in cellList)
                {
                    cell.StopBackAlfaChangeAnimation();
                }
            }
            foreach (var backList in backCells)
            {
                foreach (var cell in backList)
                {
                    // Sets back-cell alpha back to 1, reversing StartAddCellAnimation.
                    cell.SpriteBase.color = new Color(cell.SpriteBase.color.r, cell.SpriteBase.color.g, cell.SpriteBase.color.b, 1);
                }
            }
        }

        public void StopDeleteCellAnimation()
        {
            foreach (var cellList in Cells)
            {
                foreach (var cell in cellList)
                {
                    // Uses the same occupied-cell filter as StartDeleteCellAnimation.
                    if (cell.level > 0)
                    {
                        cell.StopFearAnimation();
                    }
                }
            }
        }

        public void StopRegressionAnimation()
        {

            foreach (var cellList in Cells)
            {
                foreach (Node.Cell cell in cellList)
                {
                    // Stops the alpha animation on every cell, not only on those marked by
                    // StartRegressionAnimation.
                    cell.StopAlfaChangeAnimation();
                }
            }
        }

        public void StopSwapAnimation()
        {
            foreach (var cellList in Cells)
            {
                foreach (var cell in cellList)
                {
                    cell.StopAlfaChangeAnimation();
                }
            }
        }

        public IEnumerator CellRegresAnimation(Node.Cell cell)
        {
            // Locks the field for the whole animation; it is released only after the loop ends.
            GameManager.lockField = true;
            // startY is the resting height. dy is the top edge of the base sprite's bounds in
            // world units, used to lift the cell while it squashes.
            float startY = cell.transform.position.y;
            float dy = cell.SpriteBase.bounds.max.y;
            // Each pass awards 2^level points for the current level and lowers the cell by one,
            // until it equals the player's Level. With Level 2, a level 4 cell gives 16 and then
            // 8, for 24 points over two squash cycles.
            while (cell.level > GMDataMngr.GameProgress.Level)
            {
                GameManager.main_VC.game_VC.ScoreAdd(Mathf.Pow(2, cell.level));
                cell.level--;
                // The back cell in the same slot shows the new level while the front cell
                // squashes.
                backCells[(int)cell.LogicPos.x][(int)cell.LogicPos.y].ChangeLevel(cell.level);
                // Scale y shrinks by 4 per second, so one squash from 1 down to 0.1 takes about
                // 0.225 seconds, and the cell rises by (1 - scale) * |dy| meanwhile.
                while (cell.transform.localScale.y > 0.1f)
                {
                    cell.transform.localScale = new Vector3(1, cell.transform.localScale.y - 4.0f * Time.deltaTime, 1);

                    cell.transform.position = new Vector3(cell.transform.position.x, startY + (1 - cell.transform.localScale.y) * Mathf.Abs(dy),
                                                                    cell.transform.position.z);
                    yield return null;
                }

                // Scale and height are reset before the next level step, so each cycle starts from
                // the full-size cell.
                cell.transform.localScale = new Vector3(1, 1, 1);
                cell.transform.position = new Vector3(cell.transform.position.x, startY,
                                                                    cell.transform.position.z);
                cell.ChangeLevel(cell.level);
            }
            // Clears the back cell once the cell has reached the player's Level.
            backCells[(int)cell.LogicPos.x][(int)cell.LogicPos.y].ChangeLevel(0);
            GameManager.lockField = false;
        }

        public void MergeReset()
        {
            foreach (var listLine in Cells)
            {
                foreach (Node.Cell cell in listLine)
                {
                    // Clearing merged lets the cell merge again on the next move; the scale is
                    // also reset to 1.
                    cell.merged = false;
                    cell.transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }

        public void SaveMove()
        {
            // When the queue is full, the counter is held at the last slot and every snapshot
            // shifts down one, dropping the oldest at slot 0. With maxBackMovesNumber 5 and the
            // counter at 5, slots 1 to 4 move to 0 to 3 and the new snapshot lands in slot 4.
            if (backMovesCounter >= Constant.maxBackMovesNumber)
            {
                backMovesCounter = Constant.maxBackMovesNumber - 1;
                for (int i = 1; i < Constant.maxBackMovesNumber; i++)
                {

                    LevelQueue[i - 1] = LevelQueue[i];

                }
            }

            // Unlike Move, this always stores a snapshot and does not advance backMovesCounter, so
            // a later save into the same slot replaces it.
            PreviosCellsLevels = new List<List<int>>();
            for (int i = 0; i < Cells.Count; i++)
            {
                var levelList = new List<int>();
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    levelList.Add(Cells[i][j].level);
                }
                PreviosCellsLevels.Add(levelList);
            }
            LevelQueue[backMovesCounter] = PreviosCellsLevels;
        }
        public void Move(int dx, int dy)
        {
            // Hides the start tutorial and raises movingCells, which MoveCellsAnimation clears
            // when it finishes.
            GameManager.main_VC.tutorial_VC.SetStartTutorialVisible(false);
            GameManager.movingCells = true;

            // The levels before the move are captured first; they become the undo snapshot only if
            // something moves.
            PreviosCellsLevels = new List<List<int>>();
            for (int i = 0; i < Cells.Count; i++)
            {
                var levelList = new List<int>();
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    levelList.Add(Cells[i][j].level);
                }
                PreviosCellsLevels.Add(levelList);
            }
            // Установка диапозона от 0 до размер матрицы
            Vector2 start = new Vector2(0, 0);
            Vector2 end = new Vector2(Size.x - 1, Size.y - 1);
            // For dx or dy of 1 the loop range becomes negative, and Mathf.Abs below turns it into
            // a descending index, so cells nearest the target edge are processed first. With 4
            // columns and dx = 1, i runs -3, -2, -1, 0, giving x = 3, 2, 1, 0; for dx of -1 or 0,
            // x runs from 0 to 3.
            if (dx == 1)
            {
                start.x = -(Size.x - 1);
                end.x = 0;
            }
            if (dy == 1)
            {
                start.y = -(Size.y - 1);
                end.y = 0;
            }


            // Обновление  старых и новых положений
            PreCells = new List<Node.Cell>();
            // PreCells and NextCells are always filled in pairs, index for index, and
            // MoveCellsAnimation relies on that pairing.
            NextCells = new List<Node.Cell>();
            for (int i = (int)start.x; i <= end.x; i++)
            {
                for (int j = (int)start.y; j <= end.y; j++)
                {
                    int indX = Mathf.Abs(i);
                    int indY = Mathf.Abs(j);
                    // Only visible cells move; empty slots are passed over.
                    if (Cells[indX][indY].visible)
                    {
                        Node.Cell curCell = Cells[indX][indY];
                        // nextCell starts as the cell itself and ends as the farthest empty slot
                        // in the move direction. next ends as the first occupied cell found, or as
                        // the last slot checked when the edge was reached.
                        Node.Cell nextCell = Cells[indX][indY];
                        Node.Cell next = null;

                        int pos = 0;
                        bool found = false;
                        // Walks one step at a time along (dx, dy) while inside the grid and stops
                        // at the first visible cell.
                        while (found == false && IndexInRange(indX + dx * (pos + 1), indY + dy * (pos + 1)))
                        {
                            pos++;
                            next = Cells[indX + dx * pos][indY + dy * pos];
                            if (!next.visible)
                            {
                                nextCell = next;
                            }
                            else
                            {
                                found = true;
                            }
                        }

                        // True when there is at least one empty slot to slide into.
                        if (curCell.LogicPos != nextCell.LogicPos)
                        {
                            // A merge needs equal levels and a target that has not merged this
                            // move. With levels empty, 2, 1, 1 pushed right, the two 1s merge into
                            // a 2 at the edge. The old 2 then stops beside it instead of merging
                            // again, giving empty, empty, 2, 2.
                            if (curCell.level == next.level && !next.merged)
                            {
                                //объединить
                                nextCell = next;
                                nextCell.level = curCell.level + 1;
                                nextCell.visible = true;
                                nextCell.merged = true;

                                // The source slot is emptied logically; its sprite is slid and
                                // then reset by MoveCellsAnimation.
                                curCell.level = 0;
                                curCell.visible = false;
                            }
                            else
                            {
                                // выдвинуть
                                nextCell.level = curCell.level;
                                nextCell.visible = true;
                                curCell.level = 0;
                                curCell.visible = false;
                            }

                            // Slides and merges are both recorded as a source and target pair for
                            // the animation.
                            PreCells.Add(curCell);
                            NextCells.Add(nextCell);
                        }
                        else 
                        {
							// A cell with no empty slot ahead can still merge into the occupied
							// cell next to it. next is null when the cell already sits on the edge
							// in the move direction.
							if (next != null && curCell.level == next.level && !next.merged)
                            {
                                //объединить
                                nextCell = next;
                                nextCell.level = curCell.level + 1;
                                nextCell.visible = true;
                                nextCell.merged = true;

                                curCell.level = 0;
                                curCell.visible = false;
                                PreCells.Add(curCell);
                                NextCells.Add(nextCell);
                            }
                        }
                    }

                }
            }
            // An undo snapshot is stored only when at least one cell moved or merged, so a blocked
            // swipe leaves the history unchanged.
            if (PreCells.Count > 0) 
            {
                if (backMovesCounter >= Constant.maxBackMovesNumber)
                {
                    backMovesCounter = Constant.maxBackMovesNumber - 1;
                    for (int i = 1; i < Constant.maxBackMovesNumber; i++)
                    {

                        LevelQueue[i - 1] = LevelQueue[i];

                    }
                }
                LevelQueue[backMovesCounter] = PreviosCellsLevels;
            }

            // The coroutine starts even when nothing moved. With empty lists it skips the slide
            // and the spawn, but still runs scoring, which resets the combo, and the game-over
            // check.
            StartCoroutine(MoveCellsAnimation(PreCells, NextCells, 1000, true));
        }

        /// <summary>
        /// проверка по условиям игры
        /// </summary>
        /// <returns></returns>
        public bool MovesAvailable()
        {
            // The game continues while any slot is empty or any two side-by-side cells share a
            // level.
            return FreeCellsAvailable() || CellMatchesAvailable();
        }

        /// <summary>
        /// проверка свободной клетки
        /// </summary>
        /// <returns></returns>
        public bool FreeCellsAvailable()
        {
            foreach (var line in Cells)
            {
                foreach (var cell in line)
                {
                    // Emptiness here means the visible flag is false, unlike IsAnyEmptyCell, which
                    // checks for level 0.
                    if (cell.visible == false) { return true; }
                }
            }
            return false;
        }

        /// <summary>
        /// проверка на совпадение клеток рядом
        /// </summary>
        /// <returns></returns>
        public bool CellMatchesAvailable()
        {
            for (int i = 0; i < Cells.Count; i++)
            {
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    // Compares each cell with its four neighbours; IndexInRange keeps edge cells
                    // from indexing outside the matrix.
                    if (IndexInRange(i - 1, j) && Cells[i][j].level == Cells[i - 1][j].level) { return true; }
                    if (IndexInRange(i + 1, j) && Cells[i][j].level == Cells[i + 1][j].level) { return true; }
                    if (IndexInRange(i, j - 1) && Cells[i][j].level == Cells[i][j - 1].level) { return true; }
                    if (IndexInRange(i, j + 1) && Cells[i][j].level == Cells[i][j + 1].level) { return true; }
                }
            }
            return false;
        }

        public List<int> FindFreeLogicPos()
        {
            List<int> inds = new List<int>();
            for (int i = 0; i < Cells.Count; i++)
            {
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    if (Cells[i][j].visible == false)
                    {
                        // Encodes (i, j) as i + j * column count, the form that getRandomCellPos
                        // decodes.
                        inds.Add(i + j * Cells.Count);
                    }
                }

            }
            return inds;
        }

        public bool IsAnyEmptyCell()
        {
            foreach (var cellList in Cells)
            {
                foreach (var cell in cellList)
                {
                    if (cell.level == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsThereMoreCell(int num)
        {
            // Returns true as soon as the count of occupied cells exceeds num, so with num 1 it
            // stops at the second occupied cell. It returns false when num or fewer cells are
            // occupied.
            int cellCounter = 0;
            foreach (var cellList in Cells)
            {
                foreach (Node.Cell cell in cellList)
                {
                    if (cell.level > 0)
                    {
                        cellCounter++;
                        if (cellCounter > num)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Вхождение индекса матрицы
        /// </summary>
        /// <param name="x">по Х</param>
        /// <param name="y">по Y</param>
        /// <returns></returns>
        public bool IndexInRange(int x, int y)
        {
            // Checks against Size rather than the list counts, so it is correct only while the
            // matrices match Size, as the add and remove methods keep them.
            if (x < 0 || x >= Size.x || y < 0 || y >= Size.y)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Получить цену перехода следующего LevelUp от текущего уровня
        /// </summary>
        /// <param name="level"></param>
        /// <returns>float</returns>
        public float GetLevelUpPrice(int level)
        {
            // Levels 1 to 8 read fixed prices from GameProgress; above that the price grows
            // geometrically from the level 8 price.
            if (level == 1)
            {
                return GMDataMngr.GameProgress.startLevelUpPrice;
            }
            else if (level == 2)
            {
                return GMDataMngr.GameProgress.levelUpPrice_2;
            }
            else if (level == 3)
            {
                return GMDataMngr.GameProgress.levelUpPrice_3;
            }
            else if (level == 4)
            {
                return GMDataMngr.GameProgress.levelUpPrice_4;
            }
            else if (level == 5)
            {
                return GMDataMngr.GameProgress.levelUpPrice_5;
            }
            else if (level == 6)
            {
                return GMDataMngr.GameProgress.levelUpPrice_6;
            }
            else if (level == 7)
            {
                return GMDataMngr.GameProgress.levelUpPrice_7;
            }
            else if (level == 8)
            {
                return GMDataMngr.GameProgress.levelUpPrice_8;
            }
            else if (level > 8 && level <= 13)
            {
                // Levels 9 to 13 multiply by nextLevelUpCoef once per level; level 10, for
                // example, costs levelUpPrice_8 * coef^2.
                return GMDataMngr.GameProgress.levelUpPrice_8 * Mathf.Pow(GMDataMngr.GameProgress.nextLevelUpCoef, level - 8);
            }
            else if (level > 13)
            {
                // Beyond 13 the factor switches to nextLevelUpCoef2, applied on top of the full
                // coef^5 reached at 13, so the curve has no jump at the switch.
                return GMDataMngr.GameProgress.levelUpPrice_8 * Mathf.Pow(GMDataMngr.GameProgress.nextLevelUpCoef, 5) * Mathf.Pow(GMDataMngr.GameProgress.nextLevelUpCoef2, level - 13);
            }
            // Level 0 or below falls back to the start price.
            return GMDataMngr.GameProgress.startLevelUpPrice;
        }


        /// <summary>
        /// Уровень вверх
        /// 
        /// Убавить цену, оповестить вьюху с ценой, поменять текст, поменять ассеты
        /// 
        /// </summary>
        public void LevelUp()
        {
            // Stops any running animation on child objects before the level changes.
            foreach (Transform child in transform)
            {
                if (child.GetComponent<Animation>() != null)
                {
                    child.GetComponent<Animation>().Stop();
                }
            }
            // At maxLevel no level is added: the update view is shown and the rest of the method
            // is skipped.
            if (GMDataMngr.GameProgress.Level < GMDataMngr.GameProgress.maxLevel)
            {
                // The price of the current level is taken from the score before Level is raised,
                // so going from 3 to 4 costs GetLevelUpPrice(3).
                GameManager.main_VC.game_VC.ScoreAdd(-GetLevelUpPrice(GMDataMngr.GameProgress.Level));
                // update
                GMDataMngr.GameProgress.Level++;

                PlayerPrefs.SetInt("Progress_Level", GMDataMngr.GameProgress.Level);
                Debug.Log("LEVELUP="+PlayerPrefs.GetInt("Progress_Level",-1));

                // Увеличение количества денег за ходы
                MoneyControl.AddMoney(1);

                // Keeps the cell-level mission target above the new Level, raising it to Level + 1
                // whenever it has fallen to Level or below.
                if (MissionControler.Instance.GetMissionByType(MissionType.cell_level).needLevel <= GMDataMngr.GameProgress.Level)
                {
                    MissionControler.Instance.GetMissionByType(MissionType.cell_level).needLevel = GMDataMngr.GameProgress.Level + 1;
                }
                // The first hint price follows the cost of the next level-up, read after Level has
                // been raised.
                Constant.HintsPrice[0] = GetLevelUpPrice(GMDataMngr.GameProgress.Level);

                // The flag is set and saved on reaching Level 6.
                if (GMDataMngr.GameProgress.Level == 6)
                {
                    Constant.reach5level = 1;
                    PlayerPrefs.SetInt("reach5level", Constant.reach5level);
                }
                Assets.Sources.Data.SocialServicesHelper.ReportScoreToLeaderboard(GMDataMngr.GameProgress.Level, "YOUR_LEADERBOARD_DEPTH_ID");
            }
            else
            {
                Debug.Log("Level UP impossible: UPDATE please!");
                GameManager.main_VC.update_VC.SetViewVisible(true);
                return;
            }
            foreach (var cellList in Cells)
            {
                foreach (var cell in cellList)
                {
                    // Cells at or above the new Level are redrawn so that their look reflects it.
                    if (cell.level >= GMDataMngr.GameProgress.Level)
                    {
                        cell.ChangeLevel(cell.level);
                    }
                }
            }
            GameManager.main_VC.game_VC.IndicateHintsAvailability();
            PlayLevelUpAnimation();

            FuseBoxx.RegisterLevel(GMDataMngr.GameProgress.Level);

            GameManager.main_VC.game_VC.LevelIndicate();

            GMDataMngr.SyncTool.SyncProgress();
            GMDataMngr.StatisticEventsHandler.SendLevelUpEvent();

            // adKeyStatus is set just before each event is sent. The idle status goes out with the
            // first event and the energy status replaces it for the second, so the order within
            // each pair matters.
            GMDataMngr.GameProgress.adKeyStatus = Idle.Instance.GetIdleStatus();
            GMDataMngr.StatisticEventsHandler.SendIdleStatusEvent();

            GMDataMngr.GameProgress.adKeyStatus = Idle.Instance.GetEnergyStatus();
            GMDataMngr.StatisticEventsHandler.SendEnergyStatusEvent();
        }
        
        /// <summary>
        /// Назад к Previos при Use Back Hint
        /// </summary>
        public void BackToPrevios()
        {
            // Decrementing first makes backMovesCounter point at the snapshot taken before the
            // last move. After three moves the counter is 3, and slot 2 holds the board before the
            // third move. At zero there is nothing to undo, and the counter is clamped back.
            backMovesCounter--;
            if (backMovesCounter < 0)
            {
                backMovesCounter = 0;
            }
            else
            {
                // Each cell merged in the last move is shown one level lower at once, and the back
                // cell in its slot is redrawn with that cell's level, before the delayed restore.
                foreach (var cell in MergedCells)
                {
                    cell.ChangeLevel(cell.level - 1);
                    backCells[(int)cell.LogicPos.x][(int)cell.LogicPos.y].ChangeLevel(cell.level);
                }
                StartCoroutine(BackToPre());
                // Drops the reference to the last snapshot; LevelQueue still holds it.
                PreviosCellsLevels = null;
            }
        }

        private IEnumerator BackToPre()
        {

            // Field input stays locked during the half-second wait.
            GameManager.lockField = true;

            yield return new WaitForSeconds(0.5f);

            // Clears the back cells that BackToPrevios set for the merged cells.
            foreach (var mergcell in MergedCells)
            {
                backCells[(int)mergcell.LogicPos.x][(int)mergcell.LogicPos.y].ChangeLevel(0);
            }

            for (int i = 0; i < Cells.Count; i++)
            {
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    // Levels are restored only logically here; the reversed slide below ends with
                    // ChangeLevel on every moved pair, which redraws them.
                    Cells[i][j].level = LevelQueue[backMovesCounter][i][j];
                }
            }

            GameManager.lockField = false;

            // The last move's pairs are replayed backwards at half speed with random set to false,
            // so no tile spawns and backMovesCounter stays where it is.
            StartCoroutine(MoveCellsAnimation(NextCells, PreCells, 500, false));
        }

        /// <summary>
        /// Полный сброс до уровня 1, очисткой сетки и заполнением 4мя начальными клетками
        /// </summary>
        public void Reset()
        {
            // Money is set from Level before Level is reset to 1 below, so it reflects the level
            // the player had reached.
            MoneyControl.SetMoney(GMDataMngr.GameProgress.Level);

            backMovesCounter = 0;

            GMDataMngr.GameProgress.Capacity = Constant.startCapacity;
            GameManager.main_VC.game_VC.SetNewCapacityIcon(GMDataMngr.GameProgress.Capacity);
            GameManager.main_VC.tutorial_VC.SetStartTutorialVisible(true);

            // A fresh run starts at Level 1 with a record level of 2.
            GMDataMngr.GameProgress.Level = 1;
			
			Constant.curMaxLevel = 2;
            // Hint prices are copied from the eight start prices into a new array.
            Constant.HintsPrice = new float[] { Constant.HintsStartPrice[0],
                                                Constant.HintsStartPrice[1],
                                                Constant.HintsStartPrice[2],
                                                Constant.HintsStartPrice[3],
                                                Constant.HintsStartPrice[4],
                                                Constant.HintsStartPrice[5],
                                                Constant.HintsStartPrice[6],
                                                Constant.HintsStartPrice[7]};

            Constant.timeSpent = 0;
            PlayerPrefs.SetInt("timeSpent", 0);


            Constant.sessionNum = 1;
            PlayerPrefs.SetInt("sessionNum", 1);
            Constant.curRank = 0;
            PlayerPrefs.SetInt("curRank", 0);

            Idle.IdleArrowShow = 1;
            PlayerPrefs.SetInt("IdleArrowShow", 1);

            Constant.capacityTutorialCount = 0;
            PlayerPrefs.SetInt("capacityTutorialCount", 0);
            Constant.preLevel = 1;
            PlayerPrefs.SetInt("preLevel", 1);
            Constant.preCapacity = Constant.startCapacity;
            PlayerPrefs.SetFloat("preCapacity", Constant.startCapacity);

            // All eight hints are marked available, while the loop below clears timers only for
            // hint ids 1 to 7.
            Constant.HintsAvailability = new int[] { 1, 1, 1, 1, 1, 1, 1, 1 };

            for (int i = 1; i < 8; i++)
            {
                GameTimer.SetHintAvailability(i.ToString(), 0);
                // A timer is destroyed only if one exists for that id.
                if (GameTimer.GetTimer(i) != null)
                {
                    GameTimer.GetTimer(i).DestroyTrigger();
                }

            }

            Idle.Instance.ResetAll();

            GMDataMngr.ResetLocalProgress();
            GameManager.main_VC.game_VC.IndicateHintsAvailability();

            // RestartAll clears the board and the score before the missions are restarted.
            RestartAll();

            MissionControler.Instance.StartNewMissions();

            MissionControler.Instance.UpdateAllMissions();
        }

        public void RestartAll()
        {
            // Closes the end view and zeroes the score before Restart rebuilds the board, which
            // also calls EndGame(false).
            EndGame(false);
            GameManager.main_VC.game_VC.ScoreSet(0);
            Restart();
        }

        public void Restart()
        {
            // The combo starts from zero on a new board.
            Constant.ComboCounter = 0;

            EndGame(false);

            foreach (var listLine in Cells)
            {
                foreach (Node.Cell cell in listLine)
                {
                    cell.ChangeLevel(0);
                }
            }

            // Places Constant.startElementsNumber random tiles, each at the player's Level or one
            // above, then saves everything.
            for (int i = 0; i < Constant.startElementsNumber; i++)
            {
                ShowNewRandomCell();
            }
            Constant.SaveAll();
        }


        public void EndGame(bool is_end)
        {
            // Only a real game over counts toward endGameCount. Once the stored count reaches 100,
            // the achievement is reported on every game over.
            if (is_end)
            {
                Constant.endGameCount++;
                PlayerPrefs.SetInt("endGameCount",Constant.endGameCount);

                if (PlayerPrefs.GetInt("endGameCount") >= 100)
                {
                    Social.ReportProgress("YOUR_ACHIEVEMENT_END_GAME_COUNT_ID", 100.0f, (bool success) => {
                        Debug.Log(success);
                    });
                }
            }

            GameManager.main_VC.endGame_VC.SetViewVisible(is_end);
            GameManager.main_VC.game_VC.SetViewTouchable(!is_end);
            GameManager.main_VC.IsEndView = is_end;
            GameManager.main_VC.endGame_VC.EndWastedText.active = is_end;

            // The score bar's anchored position is saved when the end view opens and restored when
            // it closes. If nothing was saved yet, the current position is recorded first, so the
            // restore leaves the bar where it is.
            RectTransform scoreTransform = GameManager.main_VC.game_VC.TopBar.GetComponent<RectTransform>();
            if (is_end)
            {
                scorePosition = (Vector3)scoreTransform.anchoredPosition;
                SetEndGameTimer();
            }
            else
            {
                if (!scorePosition.HasValue)
                {
                    scorePosition = (Vector3)scoreTransform.anchoredPosition;
                }
                scoreTransform.anchoredPosition = scorePosition.Value;
            }
        }

        public void SetEndGameTimer()
        {
            // Any existing end-game timer is destroyed and its stored time cleared before a new
            // timer is set.
            if (GameTimer.GetTimer(Constant.endGameTimerId) != null)
            {
                GameTimer.GetTimer(Constant.endGameTimerId).DestroyTrigger();
                GameTimer.SetHintAvailability(Constant.endGameTimerId.ToString(), 0);
            }

            // When availability is reported, a fresh timer of GetFixEndGameTimer() is started and
            // that value stored; otherwise the timer resumes from the time stored for this id.
            if (GameTimer.GetHintAvailability(Constant.endGameTimerId.ToString()))
            {
                GameTimer.AddTimer(Constant.endGameTimerId, GetFixEndGameTimer(), new Trigger.EventHandler(EndGameTimeTriggered));
                GameTimer.SetHintAvailability(Constant.endGameTimerId.ToString(), GetFixEndGameTimer());
            }
            else
            {
                GameTimer.AddTimer(Constant.endGameTimerId, GameTimer.GetHintAvailabilityTime(Constant.endGameTimerId.ToString()), new Trigger.EventHandler(EndGameTimeTriggered));
            }
        }

        public int GetFixEndGameTimer()
        {
            // The timer length depends on the score as a share of Capacity. A score of 400 with
            // Capacity 1000 gives 0.4, which falls in the band up to 0.5 and returns 43200.
            float progress = Constant.curScore / GMDataMngr.GameProgress.Capacity;

            if (progress <= 0.1f)
            {
                return 3600;
            }
            else if (progress <= 0.3f)
            {
                return 21600;
            }
            else if (progress <= 0.5f)
            {
                return 43200;
            }
            else if (progress <= 0.7f)
            {
                return 57600;
            }
            else if (progress <= 0.9f)
            {
                return 72000;
            }
            // Progress above 0.9 gets the longest value.
            return 86400;
        }

        public void EndGameTimeTriggered(object sender, System.EventArgs eventargs, int number)
        {
            // This handler matches Trigger.EventHandler and runs when the end-game timer fires.
            // The board is restarted first, then the outcome is recorded and reported.
            print("Trigered!");
            EndGameSaveProgress();
            GMDataMngr.GameProgress.choiceAfterWasted = "Timer_Triggered";
            GMDataMngr.StatisticEventsHandler.SendWastedEvent();
        }

        public void EndGameSaveProgress()
        {
            // Removes the timer and clears its stored time, so the next end view starts a fresh
            // one. It then hides both end views and restarts the board.
            Trigger trigger = GameTimer.GetTimer(Constant.endGameTimerId);
            if (trigger != null)
            {
                trigger.DestroyTrigger();
            }
            GameTimer.SetHintAvailability(Constant.endGameTimerId.ToString(), 0);
            GameManager.main_VC.endGamePromo_VC.SetViewVisible(false);
            GameManager.main_VC.endGame_VC.SetViewVisible(false);
            Restart();
        }

        /// <summary>
        /// Starts the in-app purchase of the save-field product through SocialServicesHelper.
        /// </summary>
        public void SaveFieldPurchase()
        {
            //IAP
            Assets.Sources.Data.SocialServicesHelper.PurchaseProduct(Assets.Sources.Data.SocialServicesHelper.saveFieldPurchaseSKU);
        }

        public void SaveFieldForCoins()
        {
            // The field is restored before the coins are deducted; with too few coins nothing
            // happens.
            if (MoneyControl.GetMoney() >= Constant.saveFeildPrice)
            {
                SaveField();
                MoneyControl.AddMoney(-Constant.saveFeildPrice);
            }
        }

        public void SaveField()
        {
            // Cancels the end-game timer, closes the end views and hides the save-field option.
            Trigger trigger = GameTimer.GetTimer(Constant.endGameTimerId);
            if (trigger != null)
            {
                trigger.DestroyTrigger();
            }
            EndGame(false);

            GameManager.main_VC.endGame_VC.EndGameSaveField.active = false;
            GameTimer.SetHintAvailability(Constant.endGameTimerId.ToString(), 0);
            GameManager.main_VC.endGamePromo_VC.SetViewVisible(false);
            GameManager.main_VC.endGame_VC.SetViewVisible(false);
            // The board is restored from LevelQueue[0], the oldest stored snapshot, and the undo
            // count is reset so the history starts over from it.
            backMovesCounter = 0;
            for (int i = 0; i < Cells.Count; i++)
            {
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    Cells[i][j].level = LevelQueue[0][i][j];
                    Cells[i][j].ChangeLevel(Cells[i][j].level);
                }
            }
        }


        public void ShowCurentField()
        {
            for (int i = 0; i < Cells.Count; i++)
            {
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    // Reloads levels from the per-cell PlayerPrefs keys cellLevel_i_j, using 0
                    // where nothing is stored.
                    Cells[i][j].level = PlayerPrefs.GetInt(("cellLevel_" + i + "_" + j), 0);
                    Cells[i][j].ChangeLevel(Cells[i][j].level);
                }
            }
        }

        public void Show3BackField()
        {
            for (int i = 0; i < Cells.Count; i++)
            {
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    // Shows the oldest snapshot without changing backMovesCounter.
                    Cells[i][j].level = LevelQueue[0][i][j];
                    Cells[i][j].ChangeLevel(Cells[i][j].level);
                }
            }
        }

        /// <summary>
        /// StartUp
        /// </summary>
        void Awake()
        {
			// Awake runs before Start, so the constants, the singleton and the undo arrays exist
			// before Start builds the grid.
			Application.targetFrameRate = 30;
            Constant.Init();
            GameManager.main_VC.SetViewPositions();
            _instance = this.GetComponent<Grid>();
            // The undo arrays are reallocated to Constant.maxBackMovesNumber, replacing the
            // 16-slot arrays from the field initializers.
            LevelQueue = new List<List<int>>[Constant.maxBackMovesNumber];
            scoreQueue = new float[Constant.maxBackMovesNumber];
            gridSettings = this.GetComponent<GridSettings>();
        }
        public void Start()
        {
            // Old children are destroyed before new cells are made. The cell size must be computed
            // before Create, whose final Centroid call uses it.
            DeleteGrid();
            optimalCellSize();
            Create();
            // A loaded board with no moves left either restarts, when the end-game timer reports
            // availability, or reopens the end view.
            if (!MovesAvailable())
            {
                if (GameTimer.GetHintAvailability(Constant.endGameTimerId.ToString()))
                {
                    Restart();
                }
                else
                {
                    EndGame(true);
                }
            }
        }

        /// <summary>
        /// Расчет оптимального размера клетки и смещения сетки
        /// </summary>
        public void optimalCellSize()
        {
            // The cell edge is the largest that fits both the screen width and height after the
            // outer margins, with height scaled by cellHeightCoef. With a 640x1136 screen, 20-unit
            // margins, a 4x4 grid and a coefficient of 1, the width allows 150 and the height 274,
            // so the size is 150.
            float size = Mathf.Min((Util.Settings.Screen.x - Constant.outerEdgeSize.x * 2) / Size.x, (Util.Settings.Screen.y - Constant.outerEdgeSize.y * 2) / (Size.y * Constant.cellHeightCoef));
            _cellSize = new Vector2(size, size * Constant.cellHeightCoef);
            // The offset centres the grid. In that example x = (640 - 600) / 2 = 20 and y = (1136
            // - 600) / 2 = 268, plus the screen width times gridOfset.
            _sizeOffset = new Vector2((Util.Settings.Screen.x - Size.x * size) / 2.0f, (Util.Settings.Screen.y - Size.y * size * Constant.cellHeightCoef) / 2.0f + Util.Settings.Screen.x * Constant.gridOfset);
        }
        /// <summary>
        /// Центрирование сетки и клеток
        /// </summary>
        public void Centroid()
        {
            for (int i = 0; i < Cells.Count; i++)
            {
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    // global position centroid
                    Vector3 cellPosition = new Vector3(i * CellSize.x + _sizeOffset.x, j * CellSize.y + _sizeOffset.y, 10f);

                    // Cell (i, j) is placed i cell widths right and j cell heights up from the
                    // offset.
                    Cells[i][j].Rect = new Rect(cellPosition.x, cellPosition.y, CellSize.x, CellSize.y);

                    // bounds
                    if (i == 0 && j == 0)
                    {
                        // CellRealSize is measured once, from the first cell, which this loop
                        // reaches first, and every collider takes that size.
                        CellRealSize = new Vector2(Cells[i][j].GetComponent<Renderer>().bounds.max.x - Cells[i][j].GetComponent<Renderer>().bounds.min.x, Cells[i][j].GetComponent<Renderer>().bounds.max.y - Cells[i][j].GetComponent<Renderer>().bounds.min.y);
                    }
                    BoxCollider2D b = (BoxCollider2D)Cells[i][j].GetComponent<Collider2D>();
                    b.size = CellRealSize;

                    // Text layout reads CellRealSize, so it must run after the measurement.
                    CentroidByteText(Cells[i][j]);
                    // Applying the level here also draws the levels that Create loaded without
                    // redrawing.
                    Cells[i][j].ChangeLevel(Cells[i][j].level);
                }
            }

            for (int i = 0; i < backCells.Count; i++)
            {
                for (int j = 0; j < backCells[i].Count; j++)
                {
                    // global position centroid
                    Vector3 cellPosition = new Vector3(i * CellSize.x + _sizeOffset.x, j * CellSize.y + _sizeOffset.y, 1f);

                    backCells[i][j].Rect = new Rect(cellPosition.x, cellPosition.y, CellSize.x, CellSize.y);
                    // After the Rect is applied, each back cell's transform is moved one unit
                    // further along z.
                    backCells[i][j].transform.position = new Vector3(backCells[i][j].transform.position.x, backCells[i][j].transform.position.y, backCells[i][j].transform.position.z + 1f);
                    backCells[i][j].ChangeLevel(backCells[i][j].level);
                    CentroidByteText(backCells[i][j]);
                }
            }
        }

        /// <summary>
        /// Центрирование значения
        /// </summary>
        public void CentroidByteText(Node.Cell cell)
        {
            // The text is enabled while it is placed, then left active only if the cell is
            // visible.
            cell.textMesh2.gameObject.SetActive(true);
            Vector2 cellRealSize = new Vector2(cell.Sprite.GetComponent<Renderer>().bounds.max.x - cell.Sprite.GetComponent<Renderer>().bounds.min.x, cell.Sprite.GetComponent<Renderer>().bounds.max.y - cell.Sprite.GetComponent<Renderer>().bounds.min.y);
            Vector2 sizeUi = CellRealSize;
            // Scales the value sprite to the measured cell width and one fifth of its height. With
            // a 2x2 cell, a 1x1 sprite and unit lossy scale, the local scale becomes (2, 0.4, 1).
            cell.Sprite.transform.localScale = new Vector3((1.0f * cell.Sprite.transform.lossyScale.x) * sizeUi.x / cellRealSize.x, (0.2f * cell.Sprite.transform.lossyScale.y) * sizeUi.y / cellRealSize.y, cell.Sprite.transform.lossyScale.z);

            // The text sits below the sprite centre by half the gap between the cell height and
            // the sprite's rendered height.
            cell.textMesh2.transform.position = new Vector3(cell.Sprite.transform.position.x, cell.Sprite.transform.position.y - (sizeUi.y - (cell.Sprite.GetComponent<Renderer>().bounds.max.y - cell.Sprite.GetComponent<Renderer>().bounds.min.y)) / 2.0f, cell.Sprite.transform.position.z);
            cell.textMesh2.gameObject.SetActive(cell.visible);
        }

        /// <summary>
        /// Создание игрового поля при включении игры
        /// </summary>
        public void Create()
        {

            // Builds Size.x columns of Size.y cells each, so Cells[x][y] matches the LogicPos (x,
            // y) given at creation.
            Cells = new List<List<Node.Cell>>();
            for (int x = 0; x < Size.x; x += 1)
            {
                List<Node.Cell> col = new List<Node.Cell>();
                for (int y = 0; y < Size.y; y += 1)
                {
                    col.Add(CreateCell(x, y));
                }
                Cells.Add(col);
            }
            for (int i = 0; i < Cells.Count; i++)
            {
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    // Saved levels are assigned without redrawing; the Centroid call at the end of
                    // Create runs ChangeLevel on each cell.
                    Cells[i][j].level = PlayerPrefs.GetInt("cellLevel_" + i + "_" + j, 0);
                }
            }

            // Undo snapshots are loaded from the keys backLevel_k_i_j, sized by Constant.curGridx
            // and curGridy, with 0 for anything not stored.
            LevelQueue = new List<List<int>>[Constant.maxBackMovesNumber];
            for (int k = 0; k < Constant.maxBackMovesNumber; k++)
            {
                var snapshot = new List<List<int>>();

                for (int i = 0; i < Constant.curGridx; i++)
                {
                    var columnLevels = new List<int>();
                    for (int j = 0; j < Constant.curGridy; j++)
                    {
                        columnLevels.Add(PlayerPrefs.GetInt("backLevel_" + k + '_' + i + '_' + j, 0));
                    }
                    snapshot.Add(columnLevels);
                }
                LevelQueue[k] = snapshot;
            }
            // Restores the saved undo count from the backMoveCounter key.
            backMovesCounter = PlayerPrefs.GetInt("backMoveCounter", 0);
            backCells = new List<List<Node.Cell>>();
            for (int x = 0; x < Size.x; x += 1)
            {
                List<Node.Cell> col = new List<Node.Cell>();
                for (int y = 0; y < Size.y; y += 1)
                {
                    col.Add(CreateBackCell(x, y));
                }
                backCells.Add(col);
            }

            // True only when no cell is at or above the player's Level. Such a board counts as
            // new, gets the tutorial and four fresh tiles.
            bool noCellAtLevel = true;
            for (int i = 0; i < Cells.Count; i++)
            {
                for (int j = 0; j < Cells[i].Count; j++)
                {
                    if (Cells[i][j].level >= GMDataMngr.GameProgress.Level)
                    {
                        noCellAtLevel = false;
                    }
                }
            }

            if (noCellAtLevel)
            {
                GameManager.main_VC.tutorial_VC.SetStartTutorialVisible(true);
                for (int i = 0; i < Constant.startElementsNumber; i++)
                {
                    ShowNewRandomCell();
                }
                Constant.SaveGrid();
            }

            // Layout runs last, so every cell and back cell exists when positions, colliders and
            // levels are applied.
            Centroid();
        }

        /// <summary>
        /// Анимация левел апа
        /// </summary>
        private void PlayLevelUpAnimation()
        {
            // Plays the clip named AppearShineGrid on this object's Animation component.
            GetComponent<Animation>().Play("AppearShineGrid");

        }

        /// <summary>
        /// заблочить field
        /// </summary>
        private void StartShineAnimation()
        {
            // Locks the field and starts the per-cell update animation.
            GameManager.lockField = true;
            PlayCellUpdateAnimation();
        }

        /// <summary>
        /// разблочить field
        /// </summary>
        private void FinishShineAnimation()
        {
            GameManager.lockField = false;
            // Unlocks the field; reaching Level 7 also opens the rate view.
            if (GMDataMngr.GameProgress.Level == 7)
            {
                GameManager.main_VC.rateUs_VC.SetViewVisible(true);
            }
        }

        public void PlayCellUpdateAnimation()
        {
            foreach (var cellList in Cells)
            {
                foreach (var cell in cellList)
                {
                    // Plays the update animation on the first nonzero cell that is exactly one
                    // below the new Level, then returns at once, so one call animates at most one
                    // cell. Only when no such cell is found does it finish the shine, save, and
                    // play the hint unlock.
                    if (cell.level == (GMDataMngr.GameProgress.Level - 1) && cell.level != 0)
                    {
                        cell.PlayUpdateLevelAnimation();
                        return;
                    }
                }
            }
            FinishShineAnimation();

            Constant.SaveAll();
            GameManager.main_VC.game_VC.PlayHintUnlockAnimation();
        }

        /// <summary>
        /// Полная перезагруз с отрисокйо и дествиями @see create для ресайза в игре
        /// </summary>
        public void Recreate()
        {
            // Performs the same rebuild as Start, without the game-over check.
            DeleteGrid();
            optimalCellSize();
            Create();
        }

        /// <summary>
        /// Удаление игровых объектов
        /// </summary>
        public void DeleteGrid()
        {
            // Destroys every child except the three named background objects. Unity's Destroy
            // removes objects at the end of the frame, so the old cells still exist while Create
            // builds the new ones.
            foreach (Transform child in transform)
            {

                if (child.name == "Back_ip4")
                {
                    continue;
                }
                else if (child.name == "Back_ip5")
                {
                    continue;
                }
                else if (child.name == "Back_ipad")
                {
                    continue;
                }

                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Добавить строку в игровую сетку
        /// </summary>
        public void AddRow()
        {
            // Adds one row: each column gets a new cell at the new last index, back cells are
            // added the same way, and Centroid then lays out the whole grid at the new size.
            SetSize(new Vector2(Size.x, Size.y + 1));
            optimalCellSize();

            for (int x = 0; x < Size.x; x += 1)
            {
                //Creat Cell
                Cells[x].Add(CreateCell(x, (int)Size.y - 1));
            }
            for (int x = 0; x < Size.x; x += 1)
            {
                //Creat Background Cell
                backCells[x].Add(CreateBackCell(x, (int)Size.y - 1));
            }
            Centroid();
        }

        /// <summary>
        /// Добавить колонку в игровую сетку
        /// </summary>
        public void AddColumn()
        {
            // Appends one whole column of new cells at x = Size.x - 1 and a matching back-cell
            // column, then lays out the grid again.
            SetSize(new Vector2(Size.x + 1, Size.y));
            optimalCellSize();

            List<Node.Cell> stack = new List<Node.Cell>();

            for (int y = 0; y < Size.y; y += 1)
            {
                stack.Add(CreateCell((int)(Size.x - 1), y));
            }

            Cells.Add(stack);
            stack = new List<Node.Cell>();

            for (int y = 0; y < Size.y; y += 1)
            {
                stack.Add(CreateBackCell((int)(Size.x - 1), y));
            }
            backCells.Add(stack);
            Centroid();
        }

        /// <summary>
        /// Удалить строку из объекта сетки
        /// </summary>
        public void RemoveRow()
        {
            // After the size drops, index Size.y is the old last row. Its cells are looked up by
            // name, destroyed, and removed from each column.
            SetSize(new Vector2(Size.x, Size.y - 1));
            optimalCellSize();
            for (int x = 0; x < Size.x; x += 1)
            {
                //Remove Cell
                Destroy(GameObject.Find(Cells[x][(int)Size.y].name));
                Cells[x].RemoveAt((int)Size.y);
            }
            for (int x = 0; x < Size.x; x += 1)
            {
                //Remove Background Cell
                Destroy(GameObject.Find(backCells[x][(int)Size.y].name));
                backCells[x].RemoveAt((int)Size.y);
            }
            Centroid();
        }

        /// <summary>
        /// Удалить колонку из объекта сетки
        /// </summary>
        public void RemoveColumn()
        {
            // After the size drops, index Size.x is the old last column. Each of its cells is
            // destroyed by name, and then the column list is removed.
            SetSize(new Vector2(Size.x - 1, Size.y));
            optimalCellSize();
            for (int y = 0; y < Size.y; y += 1)
            {
                //Remove Cell
                Destroy(GameObject.Find(Cells[(int)Size.x][y].name));
            }
            Cells.RemoveAt((int)Size.x);
            for (int y = 0; y < Size.y; y += 1)
            {
                //Remove Background Cell
                Destroy(GameObject.Find(backCells[(int)Size.x][y].name));
            }
            backCells.RemoveAt((int)Size.x);
            Centroid();
        }

        /// <summary>
        /// Создать объект ячейки
        /// </summary>
        /// <param name="x">по Х</param>
        /// <param name="y">по Y</param>
        /// <returns>Node.Cell объект ячейки</returns>
        public Node.Cell CreateCell(int x, int y)
        {
            // Each cell is a prefab instance parented to the grid and named Cell_x_y, the name
            // that RemoveRow and RemoveColumn look up; it starts invisible with its text hidden.
            GameObject cellObject = Instantiate(Util.Loader.GetPrefab(Constant.CellPrefabName));
            cellObject.transform.parent = this.transform;
            cellObject.name = "Cell_" + x + "_" + y;
            Node.Cell cell = cellObject.GetComponent<Node.Cell>();
            cell.visible = false;
            cell.textMesh2.gameObject.SetActive(false);
            cell.LogicPos = new Vector2(x, y);
            return cell;
        }
        /// <summary>
        /// Создать объект шаблонной ячейки
        /// </summary>
        /// <param name="x">по Х</param>
        /// <param name="y">по Y</param>
        /// <returns>Node.Cell объект ячейки</returns>
        public Node.Cell CreateBackCell(int x, int y)
        {
            // Back cells use the same prefab, named backCell_x_y, and start in the same hidden
            // state.
            GameObject cellObject = Instantiate(Util.Loader.GetPrefab(Constant.CellPrefabName));
            cellObject.transform.parent = this.transform;
            cellObject.name = "backCell_" + x + "_" + y;
            Node.Cell cell = cellObject.GetComponent<Node.Cell>();
            cell.visible = false;
            cell.textMesh2.gameObject.SetActive(false);
            cell.LogicPos = new Vector2(x, y);
            return cell;
        }
    }
}
