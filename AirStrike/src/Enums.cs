public enum BattleType
{
    Skirmish
}

public enum BattleStatus
{
    Init
}

public enum UserPlaneStatus
{
    UnEquipped,
    Equipped
}

/// <summary>
/// The UseFlag values of Items.xml.
/// </summary>
public enum UseFlag
{
    None = 0
}
