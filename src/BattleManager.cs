/*
 * Exposes the player and enemy party leads, given as serialized fields, through static properties
 * that read the instance awakened last. Before any Awake they throw.
 */
using UnityEngine;

public class BattleManager : MonoBehaviour
{
    [SerializeField]
    private BPartyMember playerPartyLead;

    [SerializeField]
    private BPartyMember enemyPartyLead;

    private static BattleManager _instance;

    public static BPartyMember PlayerPartyLead { get { return _instance.playerPartyLead; } }

    public static BPartyMember EnemyPartyLead { get { return _instance.enemyPartyLead; } }

    void Awake()
    {
        _instance = this;
    }
}
