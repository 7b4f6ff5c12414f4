/*
 * Drives the player's shooter. Touch events from EasyTouch set a ground target point, and Update
 * fires weapons from the shared object pool in one of two modes. While a valid ground touch is
 * held, it fires at the touch point; at other times it fires at a random grass object on a fixed
 * timer. Touch mode costs one shot per weapon and opens the refill panel when shots run out.
 * LoadShooter must run before any weapon is allocated, because every weapon is parented under the
 * shooter transform. The chosen table row (m_TdPlane) decides the weapon prefab, texture and
 * damage.
 */
using HedgehogTeam.EasyTouch;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShooterMgr : TMonoSingleton<ShooterMgr>
    {
        private Transform m_Shooter = null;
        private ResLoader m_Loader;
        private TDPlane m_TdPlane;
        /// <summary>
        /// Accumulates time since the last touch shot and is never capped. Starting at 1 rather
        /// than 0 lets the first touch fire at once when the touch interval is one second or less.
        /// </summary>
        private float m_TouchShootTime = 1f;
        /// <summary>
        /// Accumulator for automatic fire. It only advances while no touch is held.
        /// </summary>
        private float m_ShootTime;

        private GameObject m_ObjCurrentModel;
        private bool m_IsTouchDown = false;
        private Vector3 m_HitPoint = Vector3.zero;
        /// <summary>
        /// A touch that began over UI never turns into shooting, even if the finger later moves
        /// onto the ground.
        /// </summary>
        private bool m_StartClick = false;//Check whether the click should be valid

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            m_Loader = ResLoader.Allocate("Shooter");
            EasyTouch.On_TouchStart += OnTouchStart;
            EasyTouch.On_TouchDown += OnTouchDown;
            EasyTouch.On_TouchUp += OnTouchUp;
        }

        private void OnTouchStart(Gesture ges) {
            if (ges.isOverGui || ges.IsOverUIElement()) {
                m_StartClick = false;
                return;
            }
            m_StartClick = true;
        }

        /// <summary>
        /// Called every frame while a finger is held. It refreshes m_HitPoint, so a held finger
        /// that moves retargets later shots.
        /// </summary>
        private void OnTouchDown(Gesture ges) {
            if (!m_StartClick) {
                return;
            }
            if (ges.isOverGui || ges.IsOverUIElement()) {
                m_IsTouchDown = false;
                return;
            }
            Ray ray = GameCamMgr.S.gameplayCamera.ScreenPointToRay(ges.position);
            RaycastHit hit;
            // The ray only tests the Ground layer and stops at 1000 units. If the ray hits a
            // Ground-layer object without the Ground tag, m_IsTouchDown keeps its previous value.
            if (Physics.Raycast(ray, out hit, 1000f, 1 << LayerMask.NameToLayer("Ground"))) {
                if (hit.transform.CompareTag("Ground")) {
                    m_HitPoint = hit.point;
                    m_IsTouchDown = true;
                }
            }
            else {
                m_IsTouchDown = false;
            }
        }

        /// <summary>
        /// Releasing the finger ends touch mode, so Update goes back to automatic fire on the next
        /// frame.
        /// </summary>
        private void OnTouchUp(Gesture ges) {
            m_IsTouchDown = false;
            m_StartClick = false;
        }

        public void LoadShooter() {
            GameObject obj  = GameObject.Instantiate(m_Loader.LoadSync("Shooter")) as GameObject;
            obj.transform.parent = GameplayMgr.S.trsRootEntity;
            obj.transform.localPosition = new Vector3(0f, 0.5f, -8.5f);
            m_Shooter = obj.transform;
            // A negative shooterLevel leaves the shooter with no model and no m_TdPlane, and both
            // fire modes then do nothing.
            if (Qarth.DataClassHandler<GameData>.data.shooterLevel >= 0) {
                ChangeShooterModel(Qarth.DataClassHandler<GameData>.data.shooterLevel);
            }
        }

        /// <summary>
        /// Loads the table row first so AllocateWeapon uses the new prefab. It returns the old
        /// displayed model to the pool, then takes a fresh one and locks it so it stays as the
        /// shooter's visual instead of flying.
        /// </summary>
        public void ChangeShooterModel(int level) {
            m_TdPlane = TDPlaneTable.GetData(level);
            if (m_ObjCurrentModel) {
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_ObjCurrentModel);
            }
            m_ObjCurrentModel = AllocateWeapon();
            m_ObjCurrentModel.GetComponent<WeaponBase>().LockWeapon();
        }

        private GameObject AllocateWeapon() {
            GameObject objWeapon = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(m_TdPlane.prefabName);
            objWeapon.transform.parent = m_Shooter;
            objWeapon.transform.localPosition = Vector3.zero;
            objWeapon.transform.localScale = Vector3.one * 0.3f;
            objWeapon.transform.eulerAngles = Vector3.zero;
            // The texture is set on sharedMaterial, so every renderer using that material shows
            // the new texture, not just this weapon.
            objWeapon.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", m_Loader.LoadSync(m_TdPlane.texName) as Texture);
            return objWeapon;
        }

        /// <summary>
        /// Returns true only when the first object hit on the Ground layer carries the Shooter tag.
        /// </summary>
        public bool CheckRayShooter(Vector3 pos) {
            Ray ray = GameCamMgr.S.gameplayCamera.ScreenPointToRay(pos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000f, 1 << LayerMask.NameToLayer("Ground"))) {
                if (hit.transform.CompareTag("Shooter")) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Only one fire mode runs per frame, so holding a touch pauses automatic fire without
        /// losing its accumulated time.
        /// </summary>
        private void Update() {
            m_TouchShootTime += Time.deltaTime;
            if (m_IsTouchDown) {
                TouchShoot();
            } else {
                Shoot(Time.deltaTime);
            }
        }

        private void TouchShoot() {
            if (m_TdPlane != null && m_TouchShootTime >= Define.SHOOT_TIME_TOUCH) {
                // UpdateShootCount(-1) consumes one shot. When it reports failure, touch mode is
                // cancelled so the panel is opened once, not every frame.
                if (Qarth.DataClassHandler<GameData>.data.UpdateShootCount(-1)) {
                    // The cooldown resets only after a successful shot, so a failed attempt does
                    // not delay the next try.
                    m_TouchShootTime = 0f;
                    GameObject objWeapon = AllocateWeapon();
                    Vector3 homingDirection = m_HitPoint - objWeapon.transform.position;
                    objWeapon.GetComponent<WeaponBase>().Init(new BigInteger(m_TdPlane.weaponDmg), homingDirection);
                    TMonoSingleton<AudioMgr>.S.PlaySound("WeaponFly");
                    TMonoSingleton<EffectControl>.S.PlayEff(m_HitPoint, "TapEffect");
                    //Tower Guide
                    TSingleton<EventSystem>.S.Send(EventID.MoveTowerGuide);
                    // Marks the slider guide as seen the first time a touch shot fires.
                    if (PlayerPrefs.GetInt("SliderGuide", 0) == 0) {
                        PlayerPrefs.SetInt("SliderGuide", 1);
                    }
                } else {
                    m_IsTouchDown = false;
                    //Show buy dialog
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.FillBullectPanel);
                }
            }
        }

        private void Shoot(float deltaTime) {
            if (m_TdPlane != null) {
                m_ShootTime += deltaTime;
                if (m_ShootTime >= Define.SHOOT_TIME_AUTO) {
                    // Subtracting the interval instead of zeroing keeps the leftover time. For
                    // example, with an interval of 0.5 and 0.52 accumulated, 0.02 carries over to
                    // the next cycle.
                    m_ShootTime -= Define.SHOOT_TIME_AUTO;
                    GrassBase grass = GroundMgr.S.GetRandomGrass();
                    // With no grass, this interval's time is still used up and nothing fires.
                    if (grass == null)
                        return;
                    GameObject objWeapon = AllocateWeapon();
                    Vector3 homingDirection = grass.transform.position - objWeapon.transform.position;
                    objWeapon.GetComponent<WeaponBase>().Init(new BigInteger(m_TdPlane.weaponDmg), homingDirection);
                    TMonoSingleton<AudioMgr>.S.PlaySound("WeaponFly");
                }
            }
        }

    }
}
