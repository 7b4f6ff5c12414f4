/*
 * Drives a car across the grid of grass cells held by GroundMgr and cuts the grass it passes over.
 * After Init, MoveCar runs each frame: it finds the next cell that still holds uncut grass, steers
 * toward the current cell, and advances the row or column once it arrives. CheckCutGrass removes
 * nearby grass from GroundMgr and remembers it, so that grass is skipped and never cut twice. It
 * then hands each grass to a pooled CarCutTime for a delayed hit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Scripting;
using QuickEngine.Extensions;
using Qarth;

namespace SydaTia.Game
{
    public class CarBase : MonoBehaviour
    {
        bool m_IsInit;

        /// <summary>
        /// Row and column of the cell the car is driving to now.
        /// </summary>
        int m_GrassHeight;
        int m_GrassWidth;

        /// <summary>
        /// Row and column of the next cell holding uncut grass, found ahead of the car.
        /// </summary>
        int m_NextGrassHeight;
        int m_NextGrassWidth;

        float m_Speed = 5;

        int m_GrassHeightDir = 1;
        int m_GrassWidthDir = 1;

        /// <summary>
        /// Scan directions, +1 or -1, for columns and rows.
        /// </summary>
        int m_NextGrassHeightDir = 1;
        int m_NextGrassWidthDir = 1;

        /// <summary>
        /// Grass already cut by this car; the list blocks repeat cuts and makes the scan skip those
        /// cells.
        /// </summary>
        List<GrassBase> m_RecycleGrass = new List<GrassBase>();
        public void Init()
        {
            m_IsInit = true;
            m_RecycleGrass.Clear();
            m_NextGrassHeight = 0;
            m_NextGrassWidth = 0;
            m_GrassHeight = 0;
            m_GrassWidth = 0;
            m_GrassHeightDir = 1;
            m_GrassWidthDir = 1;

            m_NextGrassHeightDir = 1;
            m_NextGrassWidthDir = 1;
        }

        void Update()
        {
            if (m_IsInit)
            {
                MoveCar();
            }
        }

        void MoveCar()
        {
            if (!TMonoSingleton<GroundMgr>.S.HasGrassLeft() || !TMonoSingleton<GroundMgr>.S.IsGroundLoaded)//没有草了
            {
                return;
            }
            // The scan moves along columns in the current direction. On leaving the row, it steps
            // one row in the row direction. Going up, every row is read from column 0. Past the
            // last row, the scan stays on that row, turns, and reads rows from the last column as
            // it moves down; below row 0 it turns up again. With three columns, the cell after
            // (0,2) going right is (1,0).
            while (!TMonoSingleton<GroundMgr>.S.PosIsGrass(TMonoSingleton<GroundMgr>.S.GrassPos[m_NextGrassHeight, m_NextGrassWidth])
                || m_RecycleGrass.Contains(TMonoSingleton<GroundMgr>.S.GetGrassByPos(TMonoSingleton<GroundMgr>.S.GrassPos[m_NextGrassHeight, m_NextGrassWidth]))
            )
            {
                //先修改横坐标
                m_NextGrassWidth += m_NextGrassWidthDir;
                if (m_NextGrassWidth >= Define.GRASS_WIDTH_COUNT || m_NextGrassWidth < 0)
                {
                    //修改高纵坐标
                    m_NextGrassHeight += m_NextGrassHeightDir;
                    if (m_NextGrassHeight >= Define.GRASS_HEIGHT_COUNT)
                    {
                        m_NextGrassHeightDir = -1;
                        m_NextGrassHeight = Define.GRASS_HEIGHT_COUNT - 1;
                    }
                    else if (m_NextGrassHeight < 0)
                    {
                        m_NextGrassHeightDir = 1;
                        m_NextGrassHeight = 0;
                    }

                    if (m_NextGrassHeightDir > 0)
                    {
                        m_NextGrassWidth = 0;
                        m_NextGrassWidthDir = 1;
                    }
                    else
                    {
                        m_NextGrassWidth = Define.GRASS_WIDTH_COUNT - 1;
                        m_NextGrassWidthDir = -1;
                    }
                }
            }

            // The target is taken at the car's own height, so distances ignore any vertical
            // offset.
            Vector3 grassPos = TMonoSingleton<GroundMgr>.S.GrassPos[m_GrassHeight, m_GrassWidth];
            grassPos.y = transform.position.y;

            // Cutting runs first, so the speed used below matches the grass under the car this
            // frame.
            CheckCutGrass();
            // When the next cell is on another row, the car first reaches its current cell and
            // then switches only the row, keeping the column. It drives to the new row, and the
            // column catches up in later frames.
            if (m_GrassHeight != m_NextGrassHeight)
            {
                if (Vector3.Distance(grassPos, transform.position) < 0.02f)
                {
                    transform.position = grassPos;
                    m_GrassHeight = m_NextGrassHeight;
                }
            }
            else
            {
                if (Vector3.Distance(grassPos, transform.position) < 0.1f)
                {
                    transform.position = grassPos;
                    m_GrassWidth = m_NextGrassWidth;
                }
            }
            grassPos = TMonoSingleton<GroundMgr>.S.GrassPos[m_GrassHeight, m_GrassWidth];
            grassPos.y = transform.position.y;
            // Direction is recomputed toward the possibly updated cell; a zero vector is skipped
            // because LookRotation cannot face it.
            Vector3 dir = grassPos - transform.position;
            if (dir != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(dir);
            }
            // Each step is speed × deltaTime, e.g. 10 × 0.02 = 0.2 units; within 0.1 of the cell,
            // the car snaps onto it.
            transform.Translate(dir.normalized * Time.deltaTime * m_Speed, Space.World);
            if (Vector3.Distance(grassPos, transform.position) < 0.1f)
            {
                transform.position = grassPos;
            }
        }

        void CheckCutGrass()
        {
            // Grass colliders within 0.25 units count as under the car.
            Collider[] colliders = Physics.OverlapSphere(transform.position, 0.25f, 1 << LayerMask.NameToLayer("Grass"));
            // Over grass the car slows to 0.5, otherwise it runs at 10; this replaces the initial
            // 5 from the first move on.
            if (colliders.Length > 0)
            {
                m_Speed = 0.5f;
            }
            else
            {
                m_Speed = 10;
            }
            for (int i = 0; i < colliders.Length; i++)
            {
                GrassBase gr = colliders[i].transform.GetComponent<GrassBase>();
                // Each grass is taken only once: it leaves GroundMgr at once, and its hit comes
                // later through a pooled CarCutTime.
                if (gr && !m_RecycleGrass.Contains(gr))
                {
                    TMonoSingleton<GroundMgr>.S.RemoveGrass(gr);
                    m_RecycleGrass.Add(gr);
                    TSingleton<ObjectPool<CarCutTime>>.S.Allocate().SetGrass(gr);
                }
            }
        }

        /// <summary>
        /// Clearing the list lets the scan and the cutter treat those cells as uncut again.
        /// </summary>
        public void ClearGrassLst()
        {
            m_RecycleGrass.Clear();
        }
    }
}
