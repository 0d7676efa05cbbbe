/*
 * Base for objects paused by a GameState. Update and FixedUpdate call DoUpdate and DoFixedUpdate
 * when no game is set or the game is running, and call the WhenStop variants otherwise.
 */
using UnityEngine;

public class Game_Element : MonoBehaviour
{
    public GameState game;

    /// <summary>
    /// With no game set, isStop is false and isGaming is true, so the element always runs its
    /// normal hooks.
    /// </summary>
    public bool isStop
    {
        get
        {
            return game != null && game.isStop;
        }
    }
    public bool isGaming
    {
        get
        {
            return game == null || game.isGaming;
        }
    }
    protected virtual void DoUpdate() { }
    protected virtual void DoUpdateWhenStop() { }
    protected virtual void DoFixedUpdate() { }
    protected virtual void DoFixedUpdateWhenStop() { }
    void Update()
    {
        if (game == null)
        {
            DoUpdate();
        }
        else
        if (isGaming)
        {
            DoUpdate();
        }
        else
        {
            DoUpdateWhenStop();
        }
    }
    void FixedUpdate()
    {
        if (game == null)
        {
            DoFixedUpdate();
        }
        else
        if (isGaming)
        {
            DoFixedUpdate();
        }
        else
        {
            DoFixedUpdateWhenStop();
        }
    }
}
