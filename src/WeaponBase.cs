/*
 * Thrown blade that flies along the ground plane, spins, and cuts grass tiles until its cut count
 * or damage runs out, then returns to the pool. Init must run on each reuse, since it clears the
 * trails, resets the counters and pushes the rigidbody. LockWeapon stops the spin and the range
 * check until the next Init.
 */
using UnityEngine;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    public class WeaponBase : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody m_Rig;
        private BigInteger m_Dmg;
        private int m_CutCount;
        private bool m_IsInit;
        private bool m_LockWeapon;

        public void LockWeapon()
        {
            m_LockWeapon = true;
        }

        public void Init(BigInteger dmg, Vector3 dir)
        {
            ClearTrail();
            // A blade can cut up to 5 tiles. It is recycled when the count has run out or the
            // damage is used up.
            m_CutCount = 5;
            m_Dmg = dmg;
            // The y part is dropped so the blade flies flat, and normalizing gives the same push
            // strength in any direction.
            Vector3 targetDir = new Vector3(dir.x, 0, dir.z);
            m_Rig.AddForce(targetDir.normalized * Define.WEAPON_SPEED);
            m_IsInit = true;
            m_LockWeapon = false;
        }

        private void ClearTrail()
        {
            TrailRenderer[] trails = transform.GetComponentsInChildren<TrailRenderer>();
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].Clear();
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (m_LockWeapon) { return; }
            if (m_IsInit)
            {
                this.transform.Rotate(new Vector3(0, Define.WEAPON_ROTATE_SPEED, 0) * Time.deltaTime, Space.World);
                // Past z = 15 the blade goes back to the pool.
                if (this.transform.position.z > 15) { Recycle(); }
            }
            
        }
        void OnTriggerEnter(Collider other)
        {
            if (other.transform.CompareTag("Grass"))
            {
                m_CutCount--;
                // Hit returns the damage the tile used, so only the remainder carries on: 50
                // against a 30 tile leaves 20.
                m_Dmg -= other.GetComponent<GrassBase>().Hit(m_Dmg);
                if (m_CutCount <= 0 || m_Dmg <= 0)
                {
                    Recycle();
                }
            }
            if (other.transform.CompareTag("BoxPrice"))
            {
                // A price box stops the blade at once.
                other.transform.GetComponent<BoxPirceBase>().Hit();
                Recycle();
            }
        }

        void Recycle()
        {
            // Velocity is zeroed because Init only adds force, so a reused blade would otherwise
            // keep its old speed.
            m_Rig.velocity = Vector3.zero;
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(this.gameObject);
        }
    }
}
