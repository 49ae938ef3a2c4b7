// Stand-in for the flight kit's FlightView: the main camera following the player's plane, which
// can switch between its own camera and the cockpit cameras added to it.
using System.Collections.Generic;
using UnityEngine;

public class FlightView : MonoBehaviour
{
    /// <summary>The plane followed.</summary>
    public GameObject Target;
    /// <summary>The camera objects to switch between; its own object is first.</summary>
    public List<GameObject> Cameras = new List<GameObject>();
    /// <summary>The index in Cameras of the camera on.</summary>
    public int CameraIndex;

    public void AddCamera(GameObject camera)
    {
        PutOwnCameraFirst();
        Cameras.Add(camera);
    }

    /// <summary>Turns the next camera on and the others off; destroyed cameras are dropped.</summary>
    public void SwitchCameras()
    {
        PutOwnCameraFirst();
        Cameras.RemoveAll(go => go == null);
        CameraIndex = (CameraIndex + 1) % Cameras.Count;
        for (int i = 0; i < Cameras.Count; i++)
        {
            Camera camera = Cameras[i].GetComponent<Camera>();
            if (camera != null) camera.enabled = i == CameraIndex;
        }
    }

    private void PutOwnCameraFirst()
    {
        if (Cameras.Count == 0 || Cameras[0] != gameObject) Cameras.Insert(0, gameObject);
    }
}
