/*
 * Drives the gameplay camera rig. At init it records the rig's starting pose and orthographic
 * size; it can follow a target in LateUpdate, tween zoom relative to the recorded size, and run
 * shakes through EZCameraShake. OnSingletonInit must run before ResetCam, SmoothCam or
 * ShakeExtraOnce, since they use the pose, size and shaker it captures. StartShakeCam and
 * StopShakeCam reuse one persistent shake instance, while ShakeExtraOnce adds independent one-off
 * shakes.
 */
using UnityEngine;
using Qarth;
using UnityEngine.Serialization;
using FastMobilePostProcessing;
using DG.Tweening;
using EZCameraShake;
using UniRx;

namespace SydaTia.Game
{
	public class GameCamMgr : TMonoSingleton<GameCamMgr>
	{
		[SerializeField] 
		private Vector3 m_Offset = new Vector3(0, .5f, -2);

		[SerializeField] 
		private float m_SmoothSpeed = 100f;
		
		[SerializeField] 
		private Transform m_TrsCamTarget;

		[SerializeField] 
		private FastMobileBloomDOF m_FastPostCamEff;
		
		[SerializeField]
		private SpriteRenderer sprite;
		
		[SerializeField]
		private Vector3 m_ShakeCamParams = new Vector3(2,15,.1f);
		
		private bool m_OpenFollow;
		private Camera m_Cam;
		private CameraShaker m_Shaker;
		private CameraShakeInstance m_ShakeInstance;

		private float m_HeightRatio = 1f;
		private float m_WidthRatio = 1f;

		private Vector3 m_TopDistance = new Vector3(0, .687f, 0f);
		private Vector3 m_BottomDistance = new Vector3(0, 1.38f, 0);

		private Vector3 m_OriginPos;
		private Vector3 m_OriginRotate;
		
		private float m_BaseSize;
		private float m_ScreenHeight;
		private float m_ScreenWidth;

		public float ScreenHeight
		{
			get { return m_ScreenHeight; }
		}

		public float ScreenWidth
		{
			get { return m_ScreenWidth; }
		}

		public Camera gameplayCamera
		{
			get { return m_Cam; }
		}

		public Vector3 camPosition
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public override void OnSingletonInit()
		{
			m_OriginPos = transform.position;
			m_OriginRotate = transform.eulerAngles;
			m_Cam = GetComponentInChildren<Camera>();
			m_Shaker = GetComponentInChildren<CameraShaker>();

			m_BaseSize = m_Cam.orthographicSize;
			// An orthographic size is half the view height, so size 5 with aspect 0.5 gives a 10
			// by 5 world-unit view.
			m_ScreenHeight = m_BaseSize * 2;
			m_ScreenWidth = m_ScreenHeight * m_Cam.aspect;

			Log.i("InitCameraMgr");
			if (m_FastPostCamEff == null)
			{
				m_FastPostCamEff = GetComponentInChildren<FastMobileBloomDOF>();
			}
		}

		public void CheckDeviceAspect()
		{
			Log.e("hahaha");
			var defaultCamSize = 0.238340771f;
			
			// The float cast avoids integer division: 1920/1080 as ints is 1, but as floats it is
			// about 1.78, which gives a size near 7.46.
			gameplayCamera.orthographicSize = ((float) Screen.height / Screen.width)/defaultCamSize;
		}

		public void ResetCam()
		{
			transform.position = m_OriginPos;
			transform.eulerAngles = m_OriginRotate;
		}

		public void SetFollowState(bool state)
		{
			m_OpenFollow = state;
		}

		private void LateUpdate()
		{
			if (m_TrsCamTarget!=null && m_OpenFollow)
			{
				// The target's y is dropped before adding m_Offset, so target (3,7,4) aims at
				// (3,0.5,2). Lerp clamps t to 1, so at speed 100 and 60 fps (t about 1.67) the
				// camera snaps to the goal every frame.
				transform.position = Vector3.Lerp(transform.position, new Vector3(m_TrsCamTarget.position.x, 0, m_TrsCamTarget.position.z) + m_Offset,
					m_SmoothSpeed * Time.deltaTime);
			}
		}

		public void SetTargeter(Transform target)
		{
			m_TrsCamTarget = target;
		}

		protected void CleanCam()
		{
			m_ShakeInstance.DeleteOnInactive = true;
			m_ShakeInstance = null;
		}

		public void AddCamTarget(Transform trsTarget)
		{
			this.m_TrsCamTarget = trsTarget;
		}

		public void StartShakeCam(float magn = 0.1f, float rough = 5, float fadeInTime = .2f)
		{
			if (m_ShakeInstance == null)
			{
				m_ShakeInstance = CameraShaker.Instance.StartShake(magn, rough, fadeInTime);
				// The instance is kept alive after fading out, so later calls rescale and fade in
				// this same instance instead of stacking new ones.
				m_ShakeInstance.DeleteOnInactive = false;
			}
			else
			{
				m_ShakeInstance.ScaleMagnitude = magn;
				m_ShakeInstance.ScaleRoughness = rough;
				m_ShakeInstance.StartFadeIn(fadeInTime);
			}
		}
		public void StopShakeCam(float fadeOutTime = .2f)
		{
			if (m_ShakeInstance!=null)
				m_ShakeInstance.StartFadeOut(fadeOutTime);
		}

		public void SmoothCam(float sizeRate, float duration = .3f)
		{
			if (m_Cam != null)
				m_Cam.DOOrthoSize(m_BaseSize*sizeRate, duration);
		}

		public void ShakeExtraOnce(float magn = 0.1f, float rough = 5, float fadeTime = .2f)
		{
			// fadeTime is used for both the fade in and the fade out.
			var instance = CameraShaker.Instance.ShakeOnce(magn, rough, fadeTime, fadeTime);
			instance.PositionInfluence = m_Shaker.DefaultPosInfluence;
			instance.RotationInfluence = m_Shaker.DefaultRotInfluence;
		}
	}
}
