/*
 * Runs one cell of the merge board. Init loads the stored GridInfo for its id and type, and
 * SetInfo either places a pooled plane in the cell or marks the cell empty. SetInfo also keeps
 * MergeMgr's empty-cell set and TowerMgr's registry in step. A drag lifts the plane and carries it
 * through the pointer event's selectedObject. On release the plane may change the shooter, open
 * the delete panel, snap back, or merge with another cell through MergeMgr. The lock flag blocks
 * dragging while a placement tween plays, and boxes are opened by a click instead of dragged.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    public class GridItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
    {
        private GridType m_Type;
        private int m_Id;
        private PlanePrefab m_PlanePrefab;
        /// <summary>
        /// True from SetPrefab until the placement tween completes, and from the start of a drag.
        /// An emptied cell keeps it set, since no tween clears it.
        /// </summary>
        private bool m_IsLock;

        /// <summary>
        /// Marks an unopened box: dragging is refused and a click opens it.
        /// </summary>
        private bool m_IsBox;
        /// <summary>
        /// Cleared here only after a double-tap placement finishes; it is set by other code.
        /// </summary>
        private bool m_IsMerge;

        public bool IsMerge
        {
            get
            {
                return m_IsMerge;
            }

            set
            {
                m_IsMerge = value;
            }
        }

        public bool IsLock
        {
            get
            {
                return m_IsLock;
            }

            set
            {
                m_IsLock = value;
            }
        }

        public bool IsBox
        {
            get
            {
                return m_IsBox;
            }

            set
            {
                m_IsBox = value;
            }
        }

        public GridInfo Info
        {
            // Null for an empty cell.
            get
            {
                if (m_PlanePrefab == null) return null;
                return m_PlanePrefab.Info;
            }
        }

        public PlanePrefab PlanePrefab
        {
            get
            {
                return m_PlanePrefab;
            }
        }
        public int Id
        {
            get
            {
                return m_Id;
            }
        }
        public GridType GridType
        {
            get
            {
                return m_Type;
            }
        }

        public void Init(int id, GridType type)
        {
            m_Id = id;
            m_Type = type;

            // A null stored info leaves the cell empty.
            var info = DataClassHandler<GameData>.data.GetGridInfo(id, type);
            SetInfo(info);
        }

        public void SetPrefab(PlanePrefab prefab, bool isBox = false, bool isDoubleTap = false)
        {
            m_IsBox = isBox;
            m_IsLock = true;
            // Registry gets null for an empty cell, so TowerMgr sees the cell cleared.
            TSingleton<TowerMgr>.S.RegistGridInfo(m_Id, m_Type, prefab == null ? null : prefab.Info);

            if (prefab == null)
            {
                m_PlanePrefab = null;
                return;
            }
            else
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("place");
            }

            m_PlanePrefab = prefab;
            // Plane records its cell id and the cell type as an int.
            m_PlanePrefab.Info.SetGrid(m_Id, (int)m_Type);
            m_PlanePrefab.transform.parent = transform;
            m_PlanePrefab.transform.localEulerAngles = Vector3.zero;
            // Plane starts at zero scale, so the non-box path pops it in.
            m_PlanePrefab.transform.localScale = Vector3.zero;
            if (isBox)
            {
                m_PlanePrefab.transform.localScale = Vector3.one;
                // Box drops from 2000 local units above at full scale over 0.4 and unlocks when it
                // lands.
                m_PlanePrefab.transform.localPosition = new Vector3(0, 2000, 0);
                m_PlanePrefab.transform.DOLocalMoveY(0, 0.4f).OnComplete(() =>
                {
                    m_IsLock = false;
                });
            }
            else
            {
                m_PlanePrefab.transform.localPosition = Vector3.zero;
                // Plane scales up over 0.3 and unlocks when done.
                m_PlanePrefab.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
                {
                    m_IsLock = false;
                    if (isDoubleTap)
                    {
                        m_IsMerge = false;
                    }
                });
            }
        }

        public void SetInfo(GridInfo info, bool isBox = false, string boxName = "", bool isDoubleTap = false)
        {
            if (info != null)
            {
                // Plane comes from MergeMgr's pool, and SetPrefab receives that same instance.
                m_PlanePrefab = TSingleton<MergeMgr>.S.GetNewPrefab();
                m_PlanePrefab.SetData(info, isBox, boxName);
                SetPrefab(m_PlanePrefab, isBox, isDoubleTap);
                // Occupied cells leave MergeMgr's empty set, and emptied cells join it below.
                TSingleton<MergeMgr>.S.RemoveEmptyGrid(this);
            }
            else
            {
                SetPrefab(null);
                TSingleton<MergeMgr>.S.AddEmptyGrid(this);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Locking here prevents a second drag from starting on the same cell.
            if (m_IsLock || m_IsBox) return;
            m_IsLock = true;
            PlanePrefab planePrefab = transform.GetComponentInChildren<PlanePrefab>();
            // Stops any running placement tween and restores full scale while the plane is
            // dragged.
            planePrefab.transform.DOKill();
            planePrefab.transform.localScale = Vector3.one;
            // selectedObject carries the plane through OnDrag and OnEndDrag; setting it back to
            // null ends the drag.
            eventData.selectedObject = planePrefab.gameObject;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.selectedObject != null)
            {
                // Plane follows the pointer, converted from screen space into the UI.
                GameExtensions.ScreenPosition2UIPosition(TMonoSingleton<GameCamMgr>.S.gameplayCamera, TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, Input.mousePosition, eventData.selectedObject.transform);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.selectedObject != null)
            {
                if (eventData.pointerEnter == null)
                {
                    // Released over no UI: a ray hit on the shooter switches its model to this
                    // plane's level, and the plane returns to this cell either way.
                    if (TMonoSingleton<ShooterMgr>.S.CheckRayShooter(Input.mousePosition))
                    {
                        TMonoSingleton<ShooterMgr>.S.ChangeShooterModel(Info.level);
                    }
                    SetPrefab(eventData.selectedObject.GetComponent<PlanePrefab>());
                    eventData.selectedObject = null;
                    return;
                }
                else if (eventData.pointerEnter.CompareTag("DeletePlane"))
                {
                    //DeletePlane
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.DeletePanel, this);
                    // Delete panel receives this cell; the plane is not placed back here and
                    // selectedObject stays set.
                    return;
                }
                else if (eventData.pointerEnter.GetComponent<GridItem>() == null)
                {
                    // Released over UI that is not a cell: the plane snaps back.
                    SetPrefab(eventData.selectedObject.GetComponent<PlanePrefab>());
                    eventData.selectedObject = null;
                    return;
                }

                GridItem target = eventData.pointerEnter.GetComponent<GridItem>();
                if (target != null)
                {
                    // Released on a cell: MergeMgr gets the source and target cells.
                    TSingleton<MergeMgr>.S.Merge(this, target);
                    eventData.selectedObject = null;
                    return;
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_IsBox)
            {
                PlanePrefab planePrefab = transform.GetComponentInChildren<PlanePrefab>();
                // Opening the box clears the flag so the plane can be dragged afterwards.
                planePrefab.Open();
                m_IsBox = false;
            }
        }
    }
}
