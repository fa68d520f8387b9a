/*
 * A grid cell that listens for touches and, when tapped, applies the currently selected hint
 * (create, delete, undo, drip, swap, level-up) to itself. Clicked tells Core.Grid to stop the
 * matching highlight animation, changes this cell's level or starts its clip, and then reports the
 * hint through HintUsed. Swapping takes two taps and keeps the first selected position in the
 * shared Constant.tmpPos, where (-1,-1) means nothing is selected. ChangeLevel clamps the level,
 * colours the cell relative to the current progress level and shrinks the shared font coefficient
 * until the text fits.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Node {
	class Cell : Base {

		/// <summary>
		/// These stop flags are set by the Stop methods and cleared by the Play methods;
		/// endLoopAnimation stops each clip whose flag is set.
		/// </summary>
		private bool shouldStopFearAnimation;
		private bool shouldStopAlfaChangeAnimation;
		private bool shouldStopBackAlfaChangeAnimation;
		public bool isAtTheEndPosition = false;



		// Use this for initialization
		void Start () {
			// Registers with the touch processor so that TouchBegan and TouchEnd reach this cell.
			UIEditor.Core.TouchProcessor.Instance.AddListener (this, 2);
		}

		// Update is called once per frame
		void Update () {
		}

		public override bool TouchBegan (Vector2 touchPoint) {
			// While the hint type number is 0, the cell declines every touch.
			if (Constant.hintTypeNumber == 0) {
				return false;			
			}
			// OverlapPoint tests in world space, so the cell claims the touch only when the point
			// passed in is a world point inside its BoxCollider2D.
			if (IsPointInsideCell (touchPoint)) {
				print ("Touch_Cell" + this.LogicPos);
				return true;
			}
			return false;
		
		}

		public override void TouchEnd(Vector2 touchPoint)
		{
			// Applies the hint wherever the touch ends; TouchBegan has already decided whether
			// this cell takes the touch.
			Clicked ();
		}

		//проверка, попадает ли точка точка в клетку
		public bool IsPointInsideCell(Vector2 point)
		{
			return (GetComponent<BoxCollider2D>()).OverlapPoint(point);
		}

		private static Dictionary <string,int> ng;

		//проигрывается один раз, когда игрок нажал на клетку и при чтом выбранная подсказка была применена к клетке.
		public void Clicked()
		{
			string hintName = Constant.GetHintName(Constant.hintTypeNumber);
			switch (hintName)
			{
				//если подсказка создать клетку, то стартует анимация добавления клетки и клетке дается уровень 0
				case "CREATE":
					// Only an empty cell can be created; it takes the current progress level, so
					// with progress 3 the new cell is level 3 and becomes visible.
					if (level == 0) {
						Core.Grid.Instance.StopAddCellAnimation ();
						ChangeLevel(GMDataMngr.GameProgress.Level);
						PlayAppearCellAnimation ();
						GameManager.main_VC.game_VC.HintUsed (Constant.hintTypeNumber);
					}
					break;
				//удаляет клетку, после применения подсказки
				case "DELETE":
					if (level > 0) {
						Core.Grid.Instance.StopDeleteCellAnimation ();
						// The running clip is stopped and the rotation is reset so that the delete
						// clip starts from an upright cell.
						GetComponent<Animation> ().Stop ();
						transform.eulerAngles = new Vector3 (0, 0, 0);
						PlayCellDeleteAnimation ();
						GameManager.main_VC.game_VC.HintUsed (Constant.hintTypeNumber);
					}
					break;

				//На нынешней клетке отменяет применение подсказки
				case "UNDO":
					Core.Grid.Instance.StopBackCellsAnimation();
					GameManager.main_VC.game_VC.HintUsed (Constant.hintTypeNumber);
					break;

				//капает клетку
				case "DRIP CELL":
					// Dripping applies only to cells above the progress level.
					if (this.level > GMDataMngr.GameProgress.Level)
					{
						StartCoroutine(Core.Grid.Instance.CellRegresAnimation(this.GetComponent<Cell>()));
						Core.Grid.Instance.StopRegressionAnimation();
						GameManager.main_VC.game_VC.HintUsed (Constant.hintTypeNumber);
					}
					break;

				//меняет клетки местами
				case "SWAP":
					if (this.level != 0) {
						// The first tap stores this position and enlarges the cell; a second tap
						// on the same cell cancels the selection. With the selection at (2,3), a
						// tap on (3,3) or (2,4) swaps, while a diagonal (3,4) does nothing and
						// keeps the selection.
						if (Constant.tmpPos == new Vector2 (-1, -1)) {
							Constant.tmpPos = this.LogicPos;
							transform.localScale = new Vector3 (1.15f, 1.15f, 1);

							Core.Grid.Instance.StopSwapAnimation ();
							// Adding 0.01 before the int cast keeps a float such as 2.9999 from
							// truncating to 2.
							Core.Grid.Instance.StartChangeCellAlfaAnimation ((int)(this.LogicPos.x + 0.01f), (int)(this.LogicPos.y + 0.01f));
						} else if (Constant.tmpPos == this.LogicPos) {
							Constant.tmpPos = new Vector2 (-1, -1);
							transform.localScale = new Vector3 (1, 1, 1);


							Core.Grid.Instance.StopChangeCellAnimation ();
							Core.Grid.Instance.StartSwapAnimation ();	
						} else if (Mathf.Abs (Constant.tmpPos.x - this.LogicPos.x) == 1 && Constant.tmpPos.y == this.LogicPos.y ||
						Mathf.Abs (Constant.tmpPos.y - this.LogicPos.y) == 1 && Constant.tmpPos.x == this.LogicPos.x) {
							Cell cell1 = Core.Grid.Instance.Cells [(int)Constant.tmpPos.x] [(int)Constant.tmpPos.y];
							Cell cell2 = Core.Grid.Instance.Cells [(int)this.LogicPos.x] [(int)this.LogicPos.y];
						
							// The level fields are swapped directly, without ChangeLevel, so
							// colours and text are left as they are here and the move animation
							// runs on the swapped cells.
							int curLvl = cell1.level;
							cell1.level = cell2.level;
							cell2.level = curLvl;

							Core.Grid.Instance.StopChangeCellAnimation ();

							StartCoroutine (Core.Grid.Instance.MoveCellsAnimation (new List<Cell> () {
								cell1,
								cell2
							}, new List<Cell> () {
								cell2,
								cell1
							}, 80, false));
							
							Constant.tmpPos = new Vector2 (-1, -1);
							// cell1 is the cell selected first, the one enlarged to 1.15, so its
							// scale is restored.
							cell1.transform.localScale = new Vector3 (1, 1, 1);
							GameManager.main_VC.game_VC.HintUsed (Constant.hintTypeNumber);
						}
					}
					break;

				//Увеличивает уровень клетки
				case "LVL-UP CELL":
					// Levelling up applies only to occupied cells; the running clip is stopped so
					// the level-up clip starts cleanly.
					if (level > 0)
					{
						Core.Grid.Instance.StopSwapAnimation();
						GetComponent<Animation> ().Stop ();
						PlayUpdateLevelAnimation ();
						GameManager.main_VC.game_VC.HintUsed (Constant.hintTypeNumber);
					}
					break;
				default:
					break;
			}
				
		}

		//Проигрывается, когда происходит мердж в моменте удаления клетки
		public void PlayMergeCellAnimation()
		{
			this.gameObject.GetComponent<Animation> ().Play ("MergeCell");
		}

		//Стартует анимация подсказки клетки CHANGE, но по пути завершает свое проигрывание циклов
		public void PlayFearAnimation() {
			// Clearing the flag keeps an earlier stop request from cutting short the new loop in
			// endLoopAnimation.
			shouldStopFearAnimation = false;
			this.gameObject.GetComponent<Animation> ().Play ("FearCell");
		}


		//Стартует анимация подсказки клетки swap
		public void PlayAlfaChangeAnimation() {
			// Rewind sets the clips back to their start, so the blink restarts from its first
			// frame.
			this.gameObject.GetComponent<Animation> ().Rewind ();
			shouldStopAlfaChangeAnimation = false;
			this.gameObject.GetComponent<Animation> ().Play ("BlinkAlphaCell");
		}

		//Стартует анимация подсказки клетки undo
		public void PlayBackAlfaChangeAnimation() {
			shouldStopBackAlfaChangeAnimation = false;
			this.gameObject.GetComponent<Animation> ().Play ("BlinkAlphaCellBack");
		}
			

		//Стартует анимация подсказки клетки  delete
		public void PlayFadeOutAnimation()
		{
			// Проиграть анимацию затухания
			this.gameObject.GetComponent<Animation>().Stop("BackCell");
			// Fading out plays BackCell forward at normal speed; PlayFadeInAnimation plays the
			// same clip backward.
			this.gameObject.GetComponent<Animation>()["BackCell"].speed = 1f;
			this.gameObject.GetComponent<Animation> ().Play ("BackCell");
		}

		//Стартует анимация подсказки клетки undo
		public void PlayFadeInAnimation()
		{
			// Проиграть анимацию появления
			this.gameObject.GetComponent<Animation>()["BackCell"].speed = -1f;
			// With speed -1 the clip must start at its end time, or it would have nothing to play
			// backward.
			this.gameObject.GetComponent<Animation>()["BackCell"].time = this.gameObject.GetComponent<Animation>()["BackCell"].length;
			this.gameObject.GetComponent<Animation>().Play("BackCell");
		}


		//Анимация увеличения уровня для очередной итерации в игре, идет почти постоянно
		public void PlayUpdateLevelAnimation()
		{
			this.gameObject.GetComponent<Animation> ().Play ("UpdateLevelCell");
		}

		public void PlayDecreaseLevelAnimation()
		{
			this.gameObject.GetComponent<Animation> ().Play ("DecreaseLevelCell");
		}

		public void PlayAppearCellAnimation()
		{
			this.GetComponent<Animation> ().Play ("AppearCell");
		}

		public void FinishUpdateLevelAnimation()
		{
				UnityEngine.Debug.Log("FINISH UPDATE");
				Core.Grid.Instance.PlayCellUpdateAnimation();
		}

		public void PlayCellDeleteAnimation()
		{
			GetComponent<Animation> ().Play ("DeleteCell");
		}

		public void FinishDeleteAnimation()
		{
			// Level 0 hides the cell through ChangeLevel, and the scale is reset after the delete
			// clip.
			ChangeLevel(0);
			this.transform.localScale = new Vector3 (1, 1, 1);
		}

		//Позволяет увеличить уровень клетки
		private void changeCellNextLevel()
		{
			ChangeLevel(level+1);
		}

		//Позволяет уменьшить уровень клетки
		private void changeCellPreLevel()
		{
			ChangeLevel(level-1);
		}
			
		//Остановка alfa-анимации
		public void StopAlfaChangeAnimation() {
			// Only sets the flag; the blink keeps running until endLoopAnimation stops it.
			// StopFearAnimation, by contrast, stops its clip at once.
			shouldStopAlfaChangeAnimation = true;
		}

			//Остановка анимации дрожания
		public void StopFearAnimation() {
			shouldStopFearAnimation = true;
			this.gameObject.GetComponent<Animation>().Stop ("FearCell");
			// Resets rotation and scale because stopping the clip leaves the transform where the
			// clip left it.
			this.gameObject.transform.rotation = Quaternion.identity;
			this.gameObject.transform.localScale = new Vector3 (1, 1, 1);
		}

		//Остановка back-alfa-анимации
		public void StopBackAlfaChangeAnimation() {
			shouldStopBackAlfaChangeAnimation = true;
		}

		//Завершение анимации
		private void endLoopAnimation() {
			if (shouldStopFearAnimation) {
				this.gameObject.GetComponent<Animation>().Stop ("FearCell");
			}
			if (shouldStopAlfaChangeAnimation) {
				this.gameObject.GetComponent<Animation>().Stop ("BlinkAlphaCell");
			}
			if (shouldStopBackAlfaChangeAnimation) {
				this.gameObject.GetComponent<Animation>().Stop ("BlinkAlphaCellBack");
			}
		}

		//Меняет уровень, при чем подбирает правильный цвет для того, чтобы клетка гармонично и правильно выделялась
		public void ChangeLevel(int cellLevel) {
			level = cellLevel;
			// The level is first clamped to Constant.maxCellLevel.
			if (level >Constant.maxCellLevel) {
				level = Constant.maxCellLevel;
			}		
			// Levels below the progress level become 0 and hidden. For visible cells the colour
			// index is level minus progress plus 1: with progress 3, level 3 gives 1 and level 5
			// gives 3. Any gap of 12 or more uses index 13.
			if (level <= 0 || level < GMDataMngr.GameProgress.Level) {
				level = 0;
				visible = false;
				textMesh.color = Constant.textColors [level];
				SpriteBase.color = GameManager.gridSettings.GetCellColor (level);
			} else {
				visible = true;
				if (level - GMDataMngr.GameProgress.Level < 12) {
					textMesh.color = Constant.textColors [this.level - GMDataMngr.GameProgress.Level + 1];
					SpriteBase.color = GameManager.gridSettings.GetCellColor (this.level - GMDataMngr.GameProgress.Level + 1);
				} else {
					textMesh.color = Constant.textColors [13];
					SpriteBase.color = GameManager.gridSettings.GetCellColor (13);
				}
			}
			SetAllVisibility(visible);
			// The text shows level minus 1, so level 0 passes -1 to the converters.
			textMesh.text = Constant.ConvertLevelToText(level - 1);
			textMesh2.text =  Constant.ConvertLevelToBytes((level - 1));
			textMesh2.gameObject.active = visible;
			//Код, связанный с резайзингом
			if (Screen.height > 2000) {
				Constant.fontcoef = 0.04f;
			} else {
				Constant.fontcoef = 0.09f;
			}
			// The font size scales with the screen width; the recommended size is taken by the
			// text's length, so that length must be a valid index into recomendedFontSize.
			textMesh.fontSize = (int)(Constant.recomendedFontSize[textMesh.text.Length] * 3 * Constant.fontcoef * Screen.width);
			textMesh2.fontSize = (int)(Constant.recomendedFontSize[3] * Constant.fontcoef * Screen.width);

			// While the text's renderer bounds fill 90% or more of the cell's width or height, the
			// coefficient shrinks by 5% and both sizes are recomputed.
			while(((textMesh.GetComponent<Renderer>().bounds.max.x - textMesh.GetComponent<Renderer>().bounds.min.x) / (GetComponent<Renderer>().bounds.max.x - GetComponent<Renderer>().bounds.min.x)) >= 0.9f ||
					((textMesh.GetComponent<Renderer>().bounds.max.y - textMesh.GetComponent<Renderer>().bounds.min.y) / (GetComponent<Renderer>().bounds.max.y - GetComponent<Renderer>().bounds.min.y)) >= 0.9f)
			{
				Constant.fontcoef = 0.95f * Constant.fontcoef;
				textMesh.fontSize = (int)(Constant.recomendedFontSize[textMesh.text.Length] * 3 * Constant.fontcoef * Screen.width);
				textMesh2.fontSize = (int)(Constant.recomendedFontSize[3] * Constant.fontcoef * Screen.width);				
			}
		}

		//Визуализация
		public void SetAllVisibility(bool _visible)
		{
			// Switches the shine, both texts and the sprite together.
			Shine.gameObject.active = _visible;
			textMesh.gameObject.active = _visible;
			textMesh2.gameObject.active = _visible;
			Sprite.gameObject.active = _visible;
		}

		public void AppearCell(int level) {
			ChangeLevel (level);
			PlayAppearCellAnimation ();
		}
	}
}
