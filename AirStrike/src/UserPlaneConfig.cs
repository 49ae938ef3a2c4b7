/*
 * Plain holders that pair a plane id with its status and a missile id with a count.
 */
using UnityEngine;

public class UserPlaneInfo
{
    public int plane_id;
    public UserPlaneStatus status;
}


public class UserMissileInfo
{
    public int missile_id;
    public int num;
}
