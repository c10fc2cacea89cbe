/*
 * Turns mouse down and up reports from InputBehaviour objects, plus per-frame polling, into click,
 * double-click, press, hold and drag events, forwarding each to LifeCycleManager.Instance while
 * Active is true. OnMouse_Down records the object and position, OnUpdate_Update advances timers
 * and drag tracking while the button is down, and OnMouse_Up decides whether the release counts as
 * a click. A single click waits out the double-click window in ClickTimer before firing, while a
 * second click fires a double-click at once. Escape opens a quit confirmation box regardless of
 * Active.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;


public enum eMouseState
{
    Up,
    Down
};
namespace LorvaTor
{

public class InputManagerBase : LifeCycleAttacher, IMouseInputEvents, IKeyboardInputEvents, ICoreLoopEvents,
        IInitializationEvents, IUpdateEvents, IFixedUpdateEvents
{

    [Header("Configuration")]
    public bool Active = true;
    public bool ResetDragIfIdle = true;
    [Tooltip("If we hold on the second down should it trigger click and hold or just hold?")]
    public bool IndependantClickAndPress;
    [Header("States")]
    [ShowInInspector]
    private eMouseState MouseState;
    [ReadOnly]
    public GameObject ObjectClicked;
    [ReadOnly]
    public bool m_IsPressing;
    [ReadOnly]
    public bool m_isDraging;
    [Header("Double Click")]
    public float TimeToDoDoubleClick = 0.25f;
    private float m_CurrTimeToDoDoubleClick;
    /// <summary>
    /// Counts releases that were neither a press nor a drag; Click, DoubleClick and Press set it
    /// back to zero.
    /// </summary>
    private int m_NumClicks = 0;

    [Header("Press")]
    public float TimeToStartPress = 0.5f;
    public float TimeToPressAfterDrag = 0.5f;
    private float m_CurrTimeToStartPress;
    private float m_CurrTimetoPressAfterDragIdle;

    [Header("Drag")]
    public float DistanceToStartDrag = 0.5f;
    public float MinDistanceToDeltaDrag = 0.5f;
    protected Vector2 m_DraggedVector;
    protected Vector2 m_DeltaDragVector;
    private Vector2 m_MouseDownPos;
    private Vector2 m_MouseLastPos;

    protected override int GetExecutionOrder()
    {
        return -3000;
    }

    public void OnInit_AppLaunch()
    {
    }

    public void OnInit_Init()
    {
        // Input is re-enabled on every init.
        Active = true;
    }

    public virtual void OnCoreLoop_Awake()
    {
    }

    public virtual void OnCoreLoop_Start()
    {
    }

    public virtual void OnCoreLoop_End()
    {
    }

    public virtual void OnCoreLoop_Reset()
    {
        // Returns every state field to its starting value and leaves the configuration fields as
        // set.
        MouseState = eMouseState.Up;
        ObjectClicked = null;
        m_IsPressing = m_isDraging = false;
        m_CurrTimeToDoDoubleClick = m_NumClicks = 0;
        m_CurrTimeToStartPress = m_CurrTimetoPressAfterDragIdle = 0;
        m_DraggedVector = m_DeltaDragVector = Vector3.zero;
        m_MouseDownPos = m_MouseLastPos = Vector3.zero;
    }

    public virtual void OnUpdate_Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && 
            this.MenuManager.MenuScreensRefs != null && 
            this.MenuManager.MenuScreensRefs.MessageBox != null)
        {
            // Opening the box pauses through OnQuitMenuOpen and closing it resumes through
            // OnQuitMenuClose. Only No closes it, and Yes calls Utils.QuitApplication.
            this.MenuManager.MenuScreensRefs.MessageBox.Open("Do you want to quit?",
                MessageBox.Builder().SetOnOpenStartCallback(() =>
                {
                    this.GameManager.OnQuitMenuOpen();
                })
                    .SetOnCloseEndCallback(() => { this.GameManager.OnQuitMenuClose(); })
                    .SetActiveButtons(eMessageBoxButtons.Yes | eMessageBoxButtons.No)
                    .SetClosingButtons(eMessageBoxButtons.No)
                    .SetYesButtonCallBack(() => { Utils.QuitApplication(); })
                    
            );
        }

        if (MouseState == eMouseState.Down)
        {
            // While a click is pending and clicks resolve every frame, ClickTimer below already
            // advances the double-click window, so it is advanced here only otherwise.
            if (m_NumClicks == 0 || IndependantClickAndPress)
            {
                m_CurrTimeToDoDoubleClick += Time.deltaTime;
            }
            m_CurrTimeToStartPress += Time.deltaTime;

            // Once the hold passes TimeToStartPress with no drag, Press fires on every following
            // frame until release.
            if (m_CurrTimeToStartPress > TimeToStartPress &&!m_isDraging)
            {
                OnMouse_Press(ObjectClicked);
            }

            OnMouse_Hold(ObjectClicked);
            SetDrag();
        }
        else if (MouseState == eMouseState.Up)
        {
            if (IndependantClickAndPress)
            {
                ClickTimer();
            }
        }

        if (!IndependantClickAndPress)
        {
            ClickTimer();
        }
    }

    public virtual void OnFixedUpdate_Update()
    {
    }

    /// <summary>
    /// Worked case with TimeToDoDoubleClick 0.25: a down at 0 and an up at 0.1 give one click. The
    /// window, started at the down, passes 0.25 on a later frame, and Click then fires for
    /// ObjectClicked.
    /// </summary>
    private void ClickTimer()
    {
        if (m_NumClicks > 0)
        {
            m_CurrTimeToDoDoubleClick += Time.deltaTime;
            if (m_CurrTimeToDoDoubleClick > TimeToDoDoubleClick)
            {
                OnMouse_Click(ObjectClicked);
            }
        }
    }

    private void SetDrag()
    {
        // m_DraggedVector is the offset from the down point, and m_DeltaDragVector is the movement
        // since the last frame.
        m_DraggedVector = (Vector2) Input.mousePosition - m_MouseDownPos;
        m_DeltaDragVector = (Vector2) Input.mousePosition - m_MouseLastPos;
        m_MouseLastPos = Input.mousePosition;

        if (ResetDragIfIdle)
        {
            // With a 0.5 minimum, a frame moving 3 px starts a drag and moves the down point here.
            // Holding still for TimeToPressAfterDrag ends the drag and sets pressing, even if no
            // drag had begun.
            if (m_DeltaDragVector.magnitude < MinDistanceToDeltaDrag)
            {
                m_CurrTimetoPressAfterDragIdle += Time.deltaTime;
                if (m_CurrTimetoPressAfterDragIdle > TimeToPressAfterDrag)
                {
                    m_isDraging = false;
                    m_IsPressing = true;
                }
            }
            else
            {
                m_CurrTimetoPressAfterDragIdle = 0;
                if (!m_isDraging)
                {
                    m_isDraging = true;
                    m_IsPressing = false;
                    m_MouseDownPos = m_MouseLastPos = Input.mousePosition;
                }
            }
        }
        else
        {
            // Without idle reset, the drag starts once the pointer is past DistanceToStartDrag
            // from the down point and moved this frame, and it lasts until release.
            if (m_DraggedVector.magnitude > DistanceToStartDrag && m_DeltaDragVector.magnitude > 0)
            {
                m_isDraging = true;
            }
        }
        if (m_isDraging)
        {
            OnMouse_Drag(ObjectClicked, m_DeltaDragVector);
        }
    }

    public virtual void OnMouse_Down(GameObject i_ObjectClicked)
    {
        if (!Active)
        {
            return;
        }

        LifeCycleManager.Instance.OnMouse_Down(i_ObjectClicked);

        ObjectClicked = i_ObjectClicked;
        MouseState = eMouseState.Down;
        // The window is reset only on a first down, so a pending single click stays timed from its
        // own down and a second tap within the window still counts.
        m_MouseDownPos = m_MouseLastPos = Input.mousePosition;

        if (m_NumClicks == 0)
        {
            m_CurrTimeToDoDoubleClick = 0.0f;
        }
    }

    public virtual void OnMouse_Hold(GameObject i_ObjectClicked)
    {
        if (!Active)
        {
            return;
        }

        LifeCycleManager.Instance.OnMouse_Hold(i_ObjectClicked);
    }

    public virtual void OnMouse_Up(GameObject i_ObjectClicked)
    {
        if (!Active)
        {
            return;
        }

        LifeCycleManager.Instance.OnMouse_Up(i_ObjectClicked);
        // These flags are read before being cleared below, so a release that ends a press or drag
        // never counts as a click.
        if (!m_isDraging && !m_IsPressing)
        {
            m_NumClicks++;
        }

        MouseState = eMouseState.Up;
        m_IsPressing = false;
        m_CurrTimeToStartPress = 0;
        m_isDraging = false;

        // A second qualifying release fires DoubleClick at once, which clears the count so
        // ClickTimer sends no single click.
        if (m_NumClicks == 2)
        {
            OnMouse_DoubleClick(i_ObjectClicked);
        }
        
    }

    public virtual void OnMouse_Click(GameObject i_ObjectClicked)
    {
        if (!Active)
        {
            return;
        }

        LifeCycleManager.Instance.OnMouse_Click(i_ObjectClicked);
        m_NumClicks = 0;
        ObjectClicked = null;
    }

    public virtual void OnMouse_DoubleClick(GameObject i_ObjectClicked)
    {
        if (!Active)
        {
            return;
        }

        LifeCycleManager.Instance.OnMouse_DoubleClick(i_ObjectClicked);
        m_NumClicks = 0;
        ObjectClicked = null;
    }

    public virtual void OnMouse_Press(GameObject i_ObjectClicked)
    {
        if (!Active)
        {
            return;
        }

        // Pressing also drops pending clicks, so the following release is not counted.
        // ObjectClicked stays set for Hold and Drag.
        LifeCycleManager.Instance.OnMouse_Press(i_ObjectClicked);
        m_IsPressing = true;
        m_NumClicks = 0;
    }

    public virtual void OnMouse_Drag(GameObject i_ObjectClicked, Vector2 i_DeltaVector)
    {
        if (!Active)
        {
            return;
        }

        LifeCycleManager.Instance.OnMouse_Drag(i_ObjectClicked, i_DeltaVector);
    }

    public virtual void OnKeyboard_KeyDown(KeyCode i_KeyCode)
    {
        // The keyboard handlers, like the mouse ones, only forward to LifeCycleManager while
        // Active is true.
        if (!Active)
        {
            return;
        }

        LifeCycleManager.Instance.OnKeyboard_KeyDown(i_KeyCode);
    }

    public virtual void OnKeyboard_KeyHold(KeyCode i_KeyCode)
    {
        if (!Active)
        {
            return;
        }

        LifeCycleManager.Instance.OnKeyboard_KeyHold(i_KeyCode);
    }

    public virtual void OnKeyboard_KeyUp(KeyCode i_KeyCode)
    {
        if (!Active)
        {
            return;
        }

        LifeCycleManager.Instance.OnKeyboard_KeyUp(i_KeyCode);
    }
}
}
