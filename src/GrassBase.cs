/*
 * Grass tile that absorbs damage from weapons, pays experience and coins based on its starting hit
 * points when cut, and then returns itself to the pool. Init loads the sprite for the current
 * grade when the sprite option is set, resets the hit points and registers the tile with
 * GroundMgr. Recycle unregisters it. Hit reports how much of the incoming damage the tile used,
 * and the caller subtracts that amount from its remaining damage.
 */
using UnityEngine;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class GrassBase : MonoBehaviour
    {
        [SerializeField]
        private bool m_IsSprite;
        [SerializeField]
        private SpriteRenderer m_Sprite;
        private BigInteger m_Hp;
        private BigInteger m_Reward;
        private BigInteger m_InitHp;

        public bool IsDie()
        {
            return m_Hp <= 0;
        }

        public void Init(BigInteger hp)
        {
            if (m_IsSprite)
            {
                m_Sprite.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.LoadSync(TDLevelSubUpTable.GetData(DataClassHandler<GameData>.data.grade).grassIcon) as Sprite;
            }
            m_InitHp = hp;
            m_Hp = hp; 
            m_Reward = hp;
            TMonoSingleton<GroundMgr>.S.AddGrass(this);
        }

        public BigInteger Hit(BigInteger hitValue)
        {
            if (IsDie()) { return new BigInteger(0);}
            // A hit of zero or less destroys the tile outright and reports zero damage used.
            if (hitValue <= 0) { m_Hp = 0; GetReward(); Recycle(); return new BigInteger(0); }

            BigInteger costValue = m_Hp;
            m_Hp -= hitValue;

            if (m_Hp > 0)
            {
                // When the tile survives, the whole hit was used.
                return hitValue;
            }
            else
            {
                GetReward();
                Recycle();
                // When the tile breaks, only its remaining hit points were used: hp 30 hit by 50
                // returns 30, leaving 20 for the caller.
                return costValue;
            }
        }

        private void GetReward()
        {
            DataClassHandler<GameData>.data.AddExp(m_Reward);
            
            string[] rateFraction = GameExtensions.decimalToFraction(TMonoSingleton<GroundMgr>.S.GroundRewardRate);
            // Coins are the reward × RewardRate × GroundRewardRate as a fraction, multiplied
            // before dividing. For example, 30 × 2 × 3 / 2 = 90.
            TMonoSingleton<SpawnMgr>.S.CreateCoins(transform.position, 1, m_Reward * TMonoSingleton<GroundMgr>.S.RewardRate * int.Parse(rateFraction[0]) / int.Parse(rateFraction[1]), CoinType.Coin);
        }

        private void Recycle()
        {
            TMonoSingleton<SpawnMgr>.S.FreeDiamondCheck(transform.position);
            TMonoSingleton<SoundTimeMgr>.S.PlayGrassSound();
            TMonoSingleton<EffectControl>.S.PlayEff(this.transform.position, "Eff_Grass");
            TMonoSingleton<GroundMgr>.S.RemoveGrass(this);
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(this.gameObject);
        }
    }
}
