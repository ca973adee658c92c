// A plain stand-in for the game's classes that the plug-in patches: the game is not rebuilt.
// The names and field types are the ones Harmony looks up; the bodies do only what the plug-in
// reads back.
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public float m_minDistance = 1f;
    public float m_maxDistance = 6f;
    public float m_maxDistanceBoat = 6f;
    public float m_distance = 4f;

    public void Awake()
    {
    }

    public void UpdateCamera()
    {
    }
}

public class Minimap : MonoBehaviour
{
    public float m_smallZoom = 0.01f;

    public void Awake()
    {
    }

    public void Update()
    {
    }
}

public class Ship : MonoBehaviour
{
}

public class ShipControlls : MonoBehaviour
{
    public Ship m_ship;

    public Ship GetShip()
    {
        return m_ship;
    }
}

public class Player : MonoBehaviour
{
    public static Player m_localPlayer;
    public ShipControlls m_shipControl;
    public Vector3 m_head;

    public void Awake()
    {
    }

    public void Update()
    {
    }

    public void StartShipControl(ShipControlls shipControl)
    {
        m_shipControl = shipControl;
    }

    public void StopShipControl()
    {
        m_shipControl = null;
    }

    public Vector3 GetTopPoint()
    {
        return m_head;
    }
}

public class EnvSetup
{
    public string m_name;
}

public class EnvMan : MonoBehaviour
{
    private string m_forceEnv = "";

    public void SetForceEnvironment(string env)
    {
        m_forceEnv = env;
    }

    public EnvSetup GetCurrentEnvironment()
    {
        return new EnvSetup { m_name = m_forceEnv == "" ? "Clear" : m_forceEnv };
    }
}
