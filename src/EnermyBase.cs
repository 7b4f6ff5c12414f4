/*
 * Pooled falling enemy that drifts down the screen, moves away from the neighbours it touches,
 * takes damage and drops coins when killed. InitValue resets the per-spawn fields each time the
 * object is reused, and OnEnable and OnDisable pair the registration for the destroy-all event.
 * The trigger callbacks maintain m_ColliderEnermy, the list of neighbours this enemy moves away
 * from. Update turns that list into a direction and blends it with a decaying external force.
 * RepulseOtherEnemies adds that force to nearby enemies when one dies. Hit adds damage against
 * m_InitHp and calls Die, which recycles the object.
 */
using System.Collections.Generic;
using UnityEngine;
using Qarth;
using TMPro;
using System.Linq;
using SydaTia.Game;
using System;
using UnityEngine.SocialPlatforms.Impl;
using DG.Tweening;

namespace SydaTia.Game
{
    public class EnermyBase : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem m_OnHitPar;
        [SerializeField]
        private ParticleSystem[] m_TrailPar;
        [SerializeField]
        private TrailRenderer[] m_TrailRenderers;
        [SerializeField]
        private SpriteRenderer m_RenderDecorate;
        public TextMeshPro m_Txt;
        public SpriteRenderer renderer;
        protected Vector3 m_TargetMovement;
        private float m_ScreenWidth;
        protected Vector3 currentMovement;
        protected int m_EnermyId;
        protected float m_Speed;
        protected bool m_IsDie;
        /// <summary>
        /// When an enemy above has this set, the enemy below keeps it as a neighbour instead of
        /// handing the avoidance over to it.
        /// </summary>
        public bool m_ForceDirection;
        /// <summary>
        /// Public so that other enemies can add themselves to it from their own Update.
        /// </summary>
        public List<EnermyBase> m_ColliderEnermy = new List<EnermyBase>();
        private bool m_NeedReSpwan;
        protected float m_SpeedMultiplier = 1.0f;
        protected Vector3 m_ExternalForce = Vector3.zero;
        /// <summary>
        /// Total hit points. m_InitHitHp counts the damage taken so far, and the text shows their
        /// difference.
        /// </summary>
        protected BigInteger m_InitHp = 10;
        protected BigInteger m_InitHitHp = 0;
        private float m_Timer;
        protected float m_SpeedScale = 1f;
        private float m_SpeedScaleCare = 1f;

        protected virtual void OnEnable()
        {
            m_SpeedScale = 1f;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.DestoryAllEnermy, new OnEvent(DestoryAllEnermy));
            // Half the visible width in world units for an orthographic camera: size 10 on a
            // 1080x1920 screen gives 5.625. Update uses it to scale the pull toward the centre.
            m_ScreenWidth = Camera.main.orthographicSize * Screen.width / Screen.height;
        }

        protected virtual void OnDisable()
        {
            // Passes a new delegate for the same method, which relies on delegates with the same
            // target and method comparing equal to the one registered in OnEnable.
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.DestoryAllEnermy, new OnEvent(DestoryAllEnermy));
        }

        void DestoryAllEnermy(int key, params object[] para)
        {
            TMonoSingleton<EffectControl>.S.PlayEff(this.transform.position, "bomb0");
            for (int i = 0; i < m_TrailRenderers.Length; i++)
            {
                m_TrailRenderers[i].Clear();
            }
            // A destroy-all pays three times the full hit points as piggy coins, compared with two
            // times for a kill in Hit.
            TMonoSingleton<SpawnMgr>.S.CreateCoins(transform.position, m_EnermyId + 1, m_InitHp * 3, CoinType.Piggy);
            // The object goes straight to the pool without Die, so no repulsion, gift box check or
            // destroy count happens.
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(this.gameObject);
        }

        public void InitValue(int enermyId, BigInteger hp, bool needReSpawn, string decorate)
        {
            for (int i = 0; i < this.m_TrailRenderers.Length; i++)
            {
                this.m_TrailRenderers[i].Clear();
                // Only the trail whose index equals the enemy id is shown, so id 2 shows the third
                // trail.
                this.m_TrailRenderers[i].gameObject.SetActive(enermyId == i);
            }
            this.m_NeedReSpwan = needReSpawn;
            this.m_InitHp = hp;
            this.m_IsDie = false;
            this.m_EnermyId = enermyId;
            renderer.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.LoadSync("xueguai") as Sprite;
            this.m_RenderDecorate.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.LoadSync(decorate) as Sprite;
            this.m_RenderDecorate.transform.DOKill();
            // DOKill stops any jump left from an earlier spawn of this object. The new jump then
            // loops forever after a random delay of up to one second.
            this.m_RenderDecorate.transform.DOLocalJump(new Vector3(-0.049f, 0.58f, 0), 0.03f, 1, 0.3f).SetLoops(-1).SetDelay(RandomHelper.Range(0f, 1f));
            this.m_InitHitHp = 0;
            this.m_ColliderEnermy = new List<EnermyBase>();
            this.m_SpeedMultiplier = 1f;
            this.m_TargetMovement = Vector3.zero;
            this.currentMovement = Vector3.zero;
            this.m_ExternalForce = Vector3.zero;
            float size = TDEnermyTable.GetData(enermyId).size;
            this.transform.localScale = new Vector3(size, size, size);
            // Speed is distance over time, 7 units in moveTime seconds. For example, moveTime 3.5
            // gives 2 units per second before the multipliers in Update.
            this.m_Speed = 7f / TDEnermyTable.GetData(this.m_EnermyId).moveTime;
            UpdateTxt();
        }

        public List<EnermyBase> ColliderEnermy
        {
            get {return m_ColliderEnermy;}
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            EnermyBase enermy = other.GetComponent<EnermyBase>();
            if (enermy != null)
            {
                // Only neighbours above are avoided. For a neighbour at exactly the same height,
                // the pair is added once, on whichever side sees it first.
                if (enermy.transform.position.y > this.transform.position.y)
                {
                    if (!m_ColliderEnermy.Contains(enermy))
                    {
                        m_ColliderEnermy.Add(enermy);
                    }
                }
                else if ((enermy.transform.position.y == this.transform.position.y)
                    && !enermy.m_ColliderEnermy.Contains(this) && !m_ColliderEnermy.Contains(enermy)) // prevent mirror collider delnated this
                {
                    m_ColliderEnermy.Add(enermy);
                }
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            EnermyBase enermy = other.GetComponent<EnermyBase>();
            if (enermy != null)
            {
                // Remove does nothing for an enemy that is not in the list.
                m_ColliderEnermy.Remove(enermy);
            }
        }

        protected virtual void Update()
        {

            // While the level is in the Die state, enemies stop moving.
            if (TSingleton<LevelMgr>.S.LevelState == LevelState.Die)
            {
                m_Timer = 0f;
                return;
            }
            // Skips paused frames, which also keeps the frame-rate term further down from dividing
            // by zero.
            if (Time.timeScale <= 0 || Time.deltaTime <= 0f)
            {
                return;
            }
            if (this.transform.position.y > 20f && m_ColliderEnermy.Count > 0) { m_ColliderEnermy.Clear(); } // prevent jump out of the sparn area

            if (m_ColliderEnermy.Count == 0)
            {
                // With no neighbours the enemy falls straight down at base speed.
                m_TargetMovement = Vector3.down;
                m_SpeedMultiplier = 1f;
            }
            else
            {
                for (int i = 0; i < m_ColliderEnermy.Count; i++)
                {
                    // Inactive neighbours and neighbours more than 2 units away are dropped.
                    if (!m_ColliderEnermy[i].gameObject.activeSelf) { m_ColliderEnermy.RemoveAt(i); continue; }
                    Vector3 otherPos = m_ColliderEnermy[i].transform.position;
                    if ((otherPos - this.transform.position).magnitude > 2) { m_ColliderEnermy.RemoveAt(i); continue; } // too far away
                    // A neighbour above that is not forcing its direction takes over the
                    // avoidance: this enemy joins that neighbour's list and leaves its own, so the
                    // upper one moves away and this one keeps falling.
                    if (otherPos.y > this.transform.position.y)
                    {
                        if (!m_ColliderEnermy[i].m_ForceDirection)
                        {
                            if (!m_ColliderEnermy[i].ColliderEnermy.Contains(this))
                            {
                                m_ColliderEnermy[i].ColliderEnermy.Add(this);
                            }
                            m_ColliderEnermy.RemoveAt(i);
                        }
                    }
                }
                Vector3 aveDir = Vector3.zero;
                for (int i = 0; i < m_ColliderEnermy.Count; i++)
                {
                    aveDir += m_ColliderEnermy[i].transform.position;
                }
                // If every neighbour was removed above, the enemy keeps falling.
                aveDir = aveDir / m_ColliderEnermy.Count;
                // Moves directly away from the neighbours' average position. One neighbour at
                // (1,0) seen from (0,0) gives (-1,0).
                Vector3 dir = m_ColliderEnermy.Count == 0 ? Vector3.down : -(aveDir - this.transform.position).normalized;
                // The vertical part is damped by 0.8, so the escape leans sideways.
                dir.y = dir.y * 0.8f;        
                m_TargetMovement = dir;
                // Pushed enemies move four times faster than falling ones.
                m_SpeedMultiplier = m_ColliderEnermy.Count == 0 ? 1f : 4f;
            }
            if (this.transform.position.y > 7f)
            {
                // Above y = 7 a pull toward x = 0 is added that grows with distance. At x = 5.625
                // with a half-width of 5.625 it adds (-1/7, 0, 0).
                m_TargetMovement += (-this.transform.position.x) * Vector3.right / m_ScreenWidth / 7.0f;
            }
            // Each frame the external force loses a fraction of deltaTime × 4, which is about 6.7%
            // at 60 fps.
            m_ExternalForce = Vector3.Lerp(m_ExternalForce, Vector3.zero, Time.deltaTime * 4f);
            // Normalizing keeps only the direction from the steps above. The length becomes
            // multiplier × speed × 1.2.
            m_TargetMovement = m_TargetMovement.normalized * m_SpeedMultiplier * this.m_Speed * 1.2f;
            // The blend factor deltaTime × 10 / (deltaTime × 60) is 1/6 per frame at any frame
            // rate. The external force is added after blending.
            currentMovement = Vector3.Lerp(currentMovement, m_TargetMovement, Time.deltaTime * (10 / (Time.deltaTime * 60))) + m_ExternalForce;
            this.transform.Translate(currentMovement * Time.deltaTime * m_SpeedScale * m_SpeedScaleCare);
            Vector3 pos = this.transform.position;
            // Keeps the enemy on screen, inset by its scale on each side. A width of 11.25 with
            // scale 1 allows x from -4.625 to 4.625.
            pos.x = Mathf.Clamp(pos.x, this.transform.localScale.x - TMonoSingleton<GameCamMgr>.S.ScreenWidth / 2, TMonoSingleton<GameCamMgr>.S.ScreenWidth / 2 -  this.transform.localScale.x);
            this.transform.position = pos;
            UpdateDisplay(this.transform.position.y < TMonoSingleton<GameCamMgr>.S.ScreenHeight / 2 + 1);
            if (this.transform.position.y < TMonoSingleton<SpawnMgr>.S.DiePosition.y)
            {
            }
        }
        
        protected void UpdateDisplay(bool isShowObj)
        {
        }

        private void RepulseOtherEnemies()
        {
            // Casts a circle with radius equal to the x scale over a tiny distance to collect the
            // enemies overlapping this one.
            RaycastHit2D[] hits = Physics2D.CircleCastAll(this.transform.position, this.transform.localScale.x, Vector2.up, 0.01f);
            for (int i = 0; i < hits.Length; i++)
            {
                EnermyBase enermy = hits[i].collider.GetComponent<EnermyBase>();
                if(enermy)
                {
                    Vector3 pos = enermy.transform.position;
                    // Targets are treated as at least one unit above this enemy, so the push
                    // always has an upward part.
                    pos.y = Mathf.Max(this.transform.position.y + 1, pos.y);
                    float angle = Mathf.Atan2(pos.y - this.transform.position.y, pos.x - this.transform.position.x);
                    // Adds a push of length 0.15 along the angle. A target straight above gets (0,
                    // 0.15, 0) added to its m_ExternalForce.
                    enermy.AddForce(new Vector3(Mathf.Cos(angle) * 150.0f / 1000.0f, Mathf.Sin(angle) * 150.0f / 1000.0f, 0));
                }
            }
        }

        void GenerateSubEnemies(int sizeId)
        {
            for (int i = 0; i < 2; i++)
            {
            }
        }

        private void AddForce(Vector3 force)
        {
            m_ExternalForce += force;
        }

        public virtual void Hit(BigInteger damage)
        {
            // Hits after death are ignored.
            if (m_IsDie) { return; }
            TMonoSingleton<AudioMgr>.S.PlaySound("hitted");

            // Id 0 dies on any hit and pays twice the damage dealt rather than its hit points.
            if(m_EnermyId == 0)
            {
                TMonoSingleton<SpawnMgr>.S.CreateCoins(transform.position, m_EnermyId + 1, damage * 2, CoinType.Coin);
                Die();
                return;
            }

            m_InitHitHp += damage;
            // Damage accumulates. With hp 10, hits of 4 and then 7 reach 11, so the enemy dies and
            // pays 2 × 10 coins.
            if (m_InitHitHp >= m_InitHp)
            {
                TMonoSingleton<SpawnMgr>.S.CreateCoins(transform.position, m_EnermyId + 1, m_InitHp * 2, CoinType.Coin);
                if (m_EnermyId> 0 && m_EnermyId < 4) { GenerateSubEnemies(m_EnermyId); }
                Die();
            }
            else
            {
                float size = TDEnermyTable.GetData(m_EnermyId).size;
                // DOKill stops a squash still running from an earlier hit, and the scale is reset
                // before the new one, so rapid hits do not drift the size.
                this.transform.DOKill();
                this.transform.localScale = new Vector3(size, size, size);
                this.transform.DOScale(new Vector3(size + 0.1f, size - 0.1f, size), 0.1f).OnComplete(() =>
                {
                    this.transform.localScale = new Vector3(size, size, size);
                });
                // Stop followed by Play restarts the hit particles on each hit.
                m_OnHitPar.Stop(true, ParticleSystemStopBehavior.StopEmitting);
                m_OnHitPar.Play(true);
                UpdateTxt();
            }
        }

        protected void UpdateTxt()
        {
            // Shows the remaining hit points in short form. Id 0 shows no text.
            this.m_Txt.text = m_EnermyId == 0 ? string.Empty : BigIntToShortHelper.BigToShortString(m_InitHp - m_InitHitHp);
        }


        private long CalReward()
        {
            return 0;
        }

        private void Die()
        {
            // The effect and repulsion run while the enemy is still in place, before it is
            // recycled. m_IsDie is set at the end, so any later Hit returns early.
            TMonoSingleton<EffectControl>.S.PlayEff(this.transform.position, "bomb0");
            RepulseOtherEnemies();
            this.m_ColliderEnermy = new List<EnermyBase>();
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(this.gameObject);
            TMonoSingleton<SpawnMgr>.S.FreeGiftBoxCheck(transform.position);
            m_IsDie = true;
            // Only enemies with an id above 0 count toward the level destroy count.
            if (m_EnermyId > 0)
            {
                DataClassHandler<GameData>.data.AddLevelSubDestoryCount(1);
            }
        }
    }

}
