/*
 * Base for player states. Awake runs the shared Init and caches the PlayerBase on the same object.
 * CheckCombo feeds a move name into the player's combo and reports whether a special fired.
 * RevivalCheck tests whether the partner is downed and close by, and OtherPlayer finds that
 * partner by name.
 */
using UnityEngine;

public class PlayerState : State
{

    /// <summary>
    /// Every PlayerState's Awake overwrites this, so it holds whichever one awoke last.
    /// </summary>
    public static PlayerState instance;

    [HideInInspector]
    public PlayerBase player;

    float revivalDistance = 1.5f;

    void Awake()
    {

        Init();

        player = GetComponent<PlayerBase>();

        instance = this;
    }

    public bool CheckCombo(string comboType)
    {
        player.SetCombo(comboType);

        if (player.CheckSpecial())
            return true;

        return false;
    }

    protected bool RevivalCheck()
    {
        PlayerBase otherPlayer = OtherPlayer();

        // The distance test is strict. At 1.4 units a partner in Die qualifies, and at 1.5 it does
        // not.
        if (otherPlayer != null && otherPlayer.currentState == "Die" && Vector3.Distance(transform.position, otherPlayer.transform.position) < revivalDistance)
            return true;

        return false;
    }

    protected PlayerBase OtherPlayer()
    {
        GameObject otherPlayer;

        // Any object not named Javi looks for Javi, so only Javi and Robin pair up. If none is
        // found the result is null.
        if (name == "Javi")
        {
            otherPlayer = GameObject.Find("Robin");
        }
        else
        {
            otherPlayer = GameObject.Find("Javi");
        }

        if (otherPlayer != null)
            return otherPlayer.GetComponent<PlayerBase>();
        else
            return null;
    }
}
