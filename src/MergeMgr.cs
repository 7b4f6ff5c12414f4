/*
 * Manages the merge board. Every GridItem is registered by id, empty cells are kept in a list
 * sorted by id, and plane visuals come from the pool created in InitPlanePool. New planes go to
 * the lowest-id empty cell of the requested type and are recorded in GameData's gridInfo. Merge
 * turns two same-level planes into one of the next level after a short tween, or swaps or returns
 * them otherwise. AutoMerge and DoubleTapMerge find partners for it, and gift boxes wait in a
 * queue until an empty spawn cell exists.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DoozyUI;
using Qarth;

namespace SydaTia.Game
{
    public class MergeMgr : TSingleton<MergeMgr>
    {
        /// <summary>
        /// Empty cells are kept unique and in ascending Id order, so searches fill the lowest id
        /// first.
        /// </summary>
        private List<GridItem> m_EmptyLstGrid = new List<GridItem>();

        /// <summary>
        /// AddDicGridItem throws on a duplicate id, and the indexer lookups below throw for an
        /// unknown one.
        /// </summary>
        private Dictionary<int, GridItem> m_DicAllGridItem = new Dictionary<int, GridItem>();

        /// <summary>
        /// Levels of gift planes waiting for an empty spawn cell, handed out in arrival order.
        /// </summary>
        private Queue<int> m_QueGiftBox = new Queue<int>();

        private GameObjectPool m_PoolPlaneObj;

        /// <summary>
        /// Returns the cell's IsLock flag.
        /// </summary>
        public bool CanShoot(int id)
        {
            return m_DicAllGridItem[id].IsLock;
        }

        public void AddDicGridItem(GridItem grid)
        {
            m_DicAllGridItem.Add(grid.Id, grid);
        }

        public void LockGrid(int gridId, bool isLock)
        {
            m_DicAllGridItem[gridId].IsLock = isLock;
        }

        public void SetGridBoxState(int id, bool isBox)
        {
            m_DicAllGridItem[id].IsBox = isBox;
        }

        public void InitPlanePool(GameObject obj)
        {
            // Must run before GetNewPrefab or RecyclePrefab, which use this pool.
            m_PoolPlaneObj = TMonoSingleton<GameObjectPoolMgr>.S.CreatePool("planePool", obj, 20, 10);
        }

        public PlanePrefab GetNewPrefab()
        {
            return m_PoolPlaneObj.Allocate().GetComponent<PlanePrefab>();
        }

        public void RecyclePrefab(PlanePrefab obj)
        {
            m_PoolPlaneObj.Recycle(obj.gameObject);
        }

        /// <summary>
        /// A freed cell may let queued gifts land, so the queue is flushed here; ForceUpdatePrice
        /// is sent even when the cell was already listed.
        /// </summary>
        public void AddEmptyGrid(GridItem item)
        {
            if (!m_EmptyLstGrid.Contains(item))
            {
                m_EmptyLstGrid.Add(item);
                // Sorting by a.Id - b.Id turns ids 7, 3 into 3, 7.
                m_EmptyLstGrid.Sort((a, b) =>
                {
                    return a.Id - b.Id;
                });
            }
            AddGiftPlane();
            TSingleton<EventSystem>.S.Send(EventID.ForceUpdatePrice);
        }

        public void RemoveEmptyGrid(GridItem item)
        {
            if (m_EmptyLstGrid.Contains(item))
            {
                m_EmptyLstGrid.Remove(item);
            }
            TSingleton<EventSystem>.S.Send(EventID.ForceUpdatePrice);
        }

        public bool CheckGridEnough()
        {
            // True when at least one empty cell has type Spwan, the same test as
            // CheckEmptySpawnGrid.
            int count = 0;
            for (int i = 0; i < m_EmptyLstGrid.Count; i++)
            {
                if (m_EmptyLstGrid[i].GridType == GridType.Spwan)
                {
                    count++;
                    break;
                }
            }

            return count > 0;
        }

        public void AddGiftBoxCount(int result)
        {
            m_QueGiftBox.Enqueue(result);
            AddGiftPlane();
        }

        /// <summary>
        /// Places gifts while entries remain and a free spawn cell is reported; the rest wait for
        /// the next AddEmptyGrid or AddGiftBoxCount.
        /// </summary>
        private void AddGiftPlane()
        {
            while (m_QueGiftBox.Count > 0 && CheckEmptySpawnGrid())
            {
                int level = m_QueGiftBox.Dequeue();
                AddNewPlane(level, -1, GridType.Spwan, true, "boxGift2", false);
            }
        }

        private bool CheckEmptySpawnGrid()
        {
            bool result = false;
            for (int i = 0; i < m_EmptyLstGrid.Count; i++)
            {
                if (m_EmptyLstGrid[i].GridType == GridType.Spwan)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// A gridId of zero or more writes the plane straight into that cell without consulting the
        /// empty list; otherwise the lowest-id empty cell of the given type gets it. Returns the
        /// new GridInfo, or null when no matching empty cell exists.
        /// </summary>
        public GridInfo AddNewPlane(int level, int gridId = -1, GridType type = GridType.Spwan, bool isBox = false, string boxName = "", bool isDoubleTap = false)
        {
            GridInfo result = null;
            if (gridId >= 0)
            {
                result = DataClassHandler<GameData>.data.AddNewGridInfo(gridId, level, type);
                m_DicAllGridItem[gridId].SetInfo(result, isBox, boxName, isDoubleTap);
                return result;
            }

            if (m_EmptyLstGrid.Count <= 0)
            {
                return result;
            }
            for (int i = 0; i < m_EmptyLstGrid.Count; i++)
            {
                if (m_EmptyLstGrid[i].GridType == type)
                {
                    if (gridId < 0 || m_EmptyLstGrid[i].Id == gridId)
                    {
                        result = DataClassHandler<GameData>.data.AddNewGridInfo(m_EmptyLstGrid[i].Id, level, type);
                        m_EmptyLstGrid[i].SetInfo(result, isBox, boxName, isDoubleTap);
                        return result;
                    }

                }
            }
            return result;
        }

        public bool CheckGridIsEmpty(GridItem item)
        {
            return m_EmptyLstGrid.Contains(item);
        }

        /// <summary>
        /// Returns true as soon as a merge starts; the data change happens when the tweens finish,
        /// so callers still see the old state right after the call.
        /// </summary>
        public bool Merge(GridItem move, GridItem target, bool isDoubleTap = false)
        {
            // Any mismatch, including dropping on itself or two planes of the top level (no plane
            // row above), turns into a swap or return instead of a merge.
            if (move.Info == null || target.Info == null || move.Info.level != target.Info.level || move == target
                || TDPlaneTable.GetData(move.Info.level + 1) == null)
            {
                SwitchPlane(move, target);
                return false;
            }
            TMonoSingleton<AudioMgr>.S.PlaySound("merge");
            // Locked cells are skipped by the auto-merge and double-tap searches while the
            // animation runs.
            move.IsLock = true;
            target.IsLock = true;
            move.PlanePrefab.transform.DOMove(target.PlanePrefab.transform.position, 0.1f).OnComplete(() =>
            {
                // The moving plane slides onto the target again while both planes nudge 60 units
                // apart and back, 0.15 s each way.
                DOTween.Sequence().Append(move.PlanePrefab.transform.DOMove(target.PlanePrefab.transform.position, 0.1f)).Join(target.PlanePrefab.transform.DOLocalMove(target.PlanePrefab.transform.localPosition + new Vector3(60, 0, 0), 0.15f).SetLoops(2, LoopType.Yoyo)).Join(move.PlanePrefab.transform.DOLocalMove(move.PlanePrefab.transform.localPosition + new Vector3(-60, 0, 0), 0.15f).SetLoops(2, LoopType.Yoyo)).OnComplete(() =>
                 {
                     // Level and cell type are read before the GridInfo entries are removed.
                     int targetLevel = move.Info.level + 1;
                     GridType gridType = target.GridType;

                     DataClassHandler<GameData>.data.RemoveGridInfo(move.Info);
                     DataClassHandler<GameData>.data.RemoveGridInfo(target.Info);
                     RecyclePrefab(move.PlanePrefab);
                     RecyclePrefab(target.PlanePrefab);
                     move.SetPrefab(null);
                     target.SetPrefab(null);
                     // Only the moving cell becomes empty; the target gets the next-level plane
                     // through the gridId path, which bypasses the empty list.
                     AddEmptyGrid(move);
                     AddNewPlane(targetLevel, target.Id, gridType, false, string.Empty, isDoubleTap);
                     TMonoSingleton<EffectControl>.S.PlayUiEffect("Eff_Merge", target.transform, TMonoSingleton<UIMgr>.S.FindPanel<UIID>(UIID.GamingPanel).GetComponent<UIElement>(), 100f);
                     TSingleton<EventSystem>.S.Send(EventID.CheckMerge);

                 });
            });
            return true;
        }

        /// <summary>
        /// Freeing the cell through AddEmptyGrid may also let a queued gift land.
        /// </summary>
        public void DeletePlane(GridItem move)
        {
            RecyclePrefab(move.PlanePrefab);

            DataClassHandler<GameData>.data.RemoveGridInfo(move.Info);
            move.SetPrefab(null);
            AddEmptyGrid(move);
        }

        /// <summary>
        /// A box target sends the dragged plane back to its own cell; otherwise the cells exchange
        /// prefabs, the target stops being empty, and the source is freed if it received nothing,
        /// as when dragging onto an empty cell.
        /// </summary>
        private void SwitchPlane(GridItem move, GridItem target)
        {
            if (target.IsBox)
            {
                move.SetPrefab(move.PlanePrefab);
                return;
            }
            var temp = target.PlanePrefab;
            target.SetPrefab(move.PlanePrefab);
            move.SetPrefab(temp);
            TMonoSingleton<AudioMgr>.S.PlaySound("put_down_2");
            RemoveEmptyGrid(target);
            if (move.PlanePrefab == null)
            {
                AddEmptyGrid(move);
            }
        }

        /// <summary>
        /// Restarts the run after broadcasting full progress; each tick merges at most one pair and
        /// reports (300 - count) / 300, so a count of 150 gives 0.5.
        /// </summary>
        public void AutoMerge()
        {
            TMonoSingleton<Timer>.S.Cancel(m_TimerAutoMerge);
            TSingleton<EventSystem>.S.Send(EventID.AutoMerge, 1);
            m_TimerAutoMerge = TMonoSingleton<Timer>.S.Post2Really((count) =>
            {
                List<GridItem> temp = GetSameGridItem();
                if (temp != null && temp.Count > 1)
                {
                    // When the first cell is a Shoot cell, the second plane moves onto it, so the
                    // merged plane lands in the Shoot cell.
                    if(temp[0].GridType == GridType.Shoot)
                    {
                        Merge(temp[1], temp[0]);
                    }else
                    {
                        Merge(temp[0], temp[1]);
                    }
                }
                TSingleton<EventSystem>.S.Send(EventID.AutoMerge, (300 - count) / 300f);
            }, 1, 300);
        }

        /// <summary>
        /// Groups planes by level, skipping Shoot entries and boxed or locked cells, and returns
        /// the first two cells of whichever level with two or more the dictionary yields first, or
        /// null.
        /// </summary>
        private List<GridItem> GetSameGridItem()
        {
            Dictionary<int, List<GridInfo>> keyValues = new Dictionary<int, List<GridInfo>>();

            List<GridInfo> lstAll = DataClassHandler<GameData>.data.gridInfo;
            for (int i = 0; i < lstAll.Count; i++)
            {
                // Entries in Shoot cells never take part in auto-merge.
                if(lstAll[i].type == (int)GridType.Shoot)
                {
                    continue;
                }
                if(m_DicAllGridItem[lstAll[i].id].IsBox || m_DicAllGridItem[lstAll[i].id].IsLock)
                {
                    continue;
                }
                if (keyValues.ContainsKey(lstAll[i].level))
                {
                    keyValues[lstAll[i].level].Add(lstAll[i]);
                }
                else
                {
                    List<GridInfo> gridInfo = new List<GridInfo>();
                    gridInfo.Add(lstAll[i]);
                    keyValues.Add(lstAll[i].level, gridInfo);
                }
            }

            foreach (int key in keyValues.Keys)
            {
                if (keyValues[key].Count >1)
                {
                    List<GridItem> items = new List<GridItem>();
                    items.Add(m_DicAllGridItem[keyValues[key][0].id]);
                    items.Add(m_DicAllGridItem[keyValues[key][1].id]);
                    return items;
                }
            }
            return null;
        }

        /// <summary>
        /// Id of the auto-merge timer, -1 before the first AutoMerge.
        /// </summary>
        private int m_TimerAutoMerge = -1;
        
        /// <summary>
        /// Sums the fightValue text of each placed plane's level, parsed with the invariant culture
        /// and truncated to long, so "12.7" counts as 12; an empty board gives 0.
        /// </summary>
        public BigInteger GetFightValue()
        {
            List<GridInfo> lstAllInfo = DataClassHandler<GameData>.data.gridInfo;
            BigInteger fireValue = 0;
            for (int i = 0; i < lstAllInfo.Count; i++)
            {
                fireValue += new BigInteger((long)float.Parse(DataClassHandler<GameData>.data.GetPlaneHandlerByLevel(lstAllInfo[i].level).data.fightValue, System.Globalization.CultureInfo.InvariantCulture));
            }
            return fireValue;
        }

        /// <summary>
        /// Returns the larger of four times the grade's grassHp and the weaponDmg of maxPlaneLevel;
        /// grassHp 50 and weaponDmg 150 give 200.
        /// </summary>
        public BigInteger GetDmg()
        {
            TDLevelSubUp levelSub = TDLevelSubUpTable.GetData(DataClassHandler<GameData>.data.grade);
            BigInteger dmg4 = new BigInteger(levelSub.grassHp) * 4;
            BigInteger targetDmg = new BigInteger(TDPlaneTable.GetData(DataClassHandler<GameData>.data.maxPlaneLevel).weaponDmg);
            return targetDmg > dmg4 ? targetDmg : dmg4;
        }

        public void DoubleTapMerge(GridItem item)
        {
            // Null, boxed, empty and already-merging cells are ignored, and setting IsMerge after
            // a merge blocks repeat taps while the flag stays set.
            if (item == null || item.IsBox || item.PlanePrefab == null || item.IsMerge)
            {
                return;
            }
            List<GridItem> grids = GetSameGridWithId(item);
            if(grids.Count > 0)
            {
                Merge(grids[0], item, true);
                item.IsMerge = true;
            }
        }

        /// <summary>
        /// Unlike GetSameGridItem it keeps Shoot entries, skipping only boxed and locked cells; it
        /// reads item.PlanePrefab.Info, so the item must hold a plane.
        /// </summary>
        private List<GridItem> GetSameGridWithId(GridItem item)
        {
            List<GridItem> result = new List<GridItem>();
            List<GridInfo> lstAll = DataClassHandler<GameData>.data.gridInfo;
            for (int i = 0; i < lstAll.Count; i++)
            {
                if (lstAll[i].id != item.Id && lstAll[i].level == item.PlanePrefab.Info.level)
                {
                    if (m_DicAllGridItem[lstAll[i].id].IsBox || m_DicAllGridItem[lstAll[i].id].IsLock)
                    {
                        continue;
                    }
                    result.Add(m_DicAllGridItem[lstAll[i].id]);
                }
            }

            return result;
        }
    }
}
