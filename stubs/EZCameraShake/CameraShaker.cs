// Stand-in for EZCameraShake: shakes hold their values and move nothing.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public bool DeleteOnInactive = true;
        public float ScaleMagnitude = 1, ScaleRoughness = 1;
        public Vector3 PositionInfluence, RotationInfluence;
        public void StartFadeIn(float time) { }
        public void StartFadeOut(float time) { }
    }

    public class CameraShaker : MonoBehaviour
    {
        /// <summary>
        /// Each read finds a shaker on the main camera or builds one; in EZCameraShake, Awake sets
        /// it.
        /// </summary>
        public static CameraShaker Instance => FindOrMake();
        public Vector3 DefaultPosInfluence = new Vector3(0.15f, 0.15f, 0.15f);
        public Vector3 DefaultRotInfluence = new Vector3(1, 1, 1);
        static CameraShaker FindOrMake() => Camera.main?.GetComponent<CameraShaker>() ?? new GameObject("CameraShaker").AddComponent<CameraShaker>();
        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime) => new CameraShakeInstance();
        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime) => new CameraShakeInstance();
    }
}
