using UnityEngine;
using Core;
using UIEditor.Core;
using UIEditor.Node;
using Util;

/// <summary>
/// Receives touches from TouchProcessor, registered in Awake with priority 1, and turns swipes into
/// grid moves; arrow keys do the same in Update.
/// </summary>
public class GameControler : MonoBehaviour, ITouchable
{
    /// <summary>
    /// Start touch position
    /// </summary>
    private Vector2? startTouchPiont;
    /// <summary>
    /// End touch position
    /// </summary>
    private Vector2 endTouchPoint;
    /// <summary>
    /// Current instance of control
    /// </summary>
    static GameControler _instance;
    /// <summary>
    /// Grid instance
    /// </summary>
    private Grid grid;

    private float buttonWidth;

    public ViewManager ViewMan;

    public static GameControler Instance
    {
        get
        {
            return GameControler._instance;
        }
    }
    private string gameCenterLeaderboard = "multiplayer_mode_best_scores";
    private int hintNumber;

    public void ButtScale(GameObject button)
    {
        if (button.GetComponent <Animation>() != null)
        {
            button.GetComponent<Animation>().Play();
        }
    }

    bool scaling = false;

    public void EndScale()
    {
        scaling = false;
    }

    /// <summary>
    /// Find move direction
    /// </summary>
    /// <param name="start">start move point</param>
    /// <param name="end">end move point</param>
    public void findDirection(Vector2 start, Vector2 end)
    {
        // Swipes of 5 units or less are ignored, so a plain tap never moves the board.
        if (Vector2.Distance(start, end) > 5){
            Vector2 swipe = end - start;

            // Vector2.Angle gives an unsigned 0..180 angle from the positive x axis; the sign is
            // restored from swipe.y so a gets the full -180..180 range.
            float a = Vector2.Angle(new Vector2(1, 0), swipe);
            if (swipe.y < 0) { a = -a; };

            int dx = 0;
            int dy = 0;

            // Within 45 degrees of +x moves right; the boundary angles of exactly 45 and -45 count
            // as horizontal.
            if (a >= -45 && a <= 45)
            {
                dx = 1;
            }
            else
            {
                // A negative angle means a downward screen swipe, which maps to dy = 1, the same
                // as the down arrow in Update.
                if (a > -135 && a < -45)
                {
                    dy = 1;
                }
                else
                {
                    // Anything left over, including exactly 135 or -135, falls through to dx = -1.
                    if (a > 45 && a < 135)
                    {
                        dy = -1;
                    }
                    else dx = -1;
                }
            }
            grid.Move(dx, dy);
        }
    }


    /// <summary>
    /// Always returns an empty bounds and IsPointInBound always returns false; TouchBegan checks
    /// the grid directly instead.
    /// </summary>
    public Bounds GetTouchableBound()
    {
        return new Bounds();
    }

    public bool IsPointInBound(Vector2 point)
    {
        return false;
    }

    public bool IsTouchable { get; set; }

    /// <summary>
    /// Touch began
    /// </summary>
    /// <param name="touchPoint">touch point</param>
    /// <returns>true, if touch began was Handled, esle - false</returns>
    public bool TouchBegan(Vector2 touchPoint){
        
        GameManager.main_VC.tutorial_VC.SetStartTutorialVisible(false);
        // Clearing the start point here means a touch that began while the board was busy or an
        // overlay was open can never produce a move in TouchEnd.
        if (GameManager.movingCells || GameManager.lockField || GameManager.main_VC.IsEndView || GameManager.main_VC.IsOptions || GameManager.main_VC.IsHintView ||GameManager.main_VC.IsShop)
        {
            startTouchPiont = null;
            return false;
        }
        if (grid.IsPointInsideGrid(touchPoint))
        {
            startTouchPiont = touchPoint;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Touch moved ( nothing to do now )
    /// </summary>
    /// <param name="touchPoint">touch potint</param>
    /// <returns>true, if touch began was Handled, esle - false</returns>
    public bool TouchMove(Vector2 touchPoint)
    {
        return false;
    }

    /// <summary>
    /// Touch end
    /// </summary>
    /// <param name="touchPoint">touch point</param>
    public void TouchEnd(Vector2 touchPoint)
    {
        // Swipes only move the board while hintTypeNumber is 0, the same gate Update uses for the
        // arrow keys.
        if (Constant.hintTypeNumber == 0)
        {
            // Find move direction
            if (startTouchPiont != null)
            {
                endTouchPoint = touchPoint;
                findDirection((Vector2)startTouchPiont, endTouchPoint);
            }
        }
    }

    /// <summary>
    /// Touch canceled
    /// </summary>
    /// <param name="touchPoint">touch point coord</param>
    public void TouchCancel(Vector2 touchPoint)
    {

    }

    private void Awake()
    {
        // Set game controller instance
        _instance = this;
        grid = GetComponent<Grid>();
        
        // Registers in Awake so the listener exists before any Start runs; TouchProcessor.Instance
        // must already be set at this point.
        TouchProcessor.Instance.AddListener(this, 1);
    }

    private void Start()
    {
        // Set game controller instance
        _instance = this.GetComponent<GameControler>();
    }

    /// <summary>
    /// Update game process
    /// </summary>
    private void Update()
    {
        // If user is able to move
        if (!GameManager.lockField && !GameManager.movingCells && Constant.hintTypeNumber == 0)
        {
            // Archiving swipe controls by arrow keys
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                grid.Move(0, 1);
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    grid.Move(0, -1);
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        grid.Move(1, 0);
                    }
                    else
                    {
                        if (Input.GetKeyDown(KeyCode.LeftArrow))
                        {
                            grid.Move(-1, 0);
                        }
                    }
                }
            }
        }
    }

    void OnGUI()
    {
        
    }

}
