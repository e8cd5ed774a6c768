// Stand-in for the Camera Filter Pack's earthquake effect (CameraFilterPack_FX_EarthQuake), a
// renderer effect on the main camera: nothing is drawn here, the shake speed it holds is the result.
using UnityEngine;

public class CameraFilterPack_FX_EarthQuake : MonoBehaviour
{
    public float Speed;
}
