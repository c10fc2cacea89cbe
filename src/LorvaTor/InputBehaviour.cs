/*
 * Forwards Unity's mouse down and up on this object's collider to the input manager, passing its
 * own GameObject.
 */
using UnityEngine;


namespace LorvaTor
{
public abstract class InputBehaviour : LifeCycleAttacher
{

    protected override int GetExecutionOrder()
    {
        return -2999;
    }

    public void OnMouseDown()
    {
        this.InputManager.OnMouse_Down(this.gameObject);
    }

    public void OnMouseUp()
    {
        this.InputManager.OnMouse_Up(this.gameObject);
    }


}
}
