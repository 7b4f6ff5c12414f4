/*
 * Shows a guide overlay whose parts are turned on by how many positional arguments are passed. It
 * reads args[1] for the text key, args[2] to place the text, args[3] for an offset, and args[4]
 * and args[5] for the start and end of a looping hand motion. args[0] is not read here.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using Qarth.Util;
using DG.Tweening;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class GuideWordsPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TxtGuide;
        [SerializeField]
        private Image m_ImgGuideHand;

        protected override void OnUIInit()
        {
            base.OnUIInit();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            m_TxtGuide.gameObject.SetActive(false);
            m_ImgGuideHand.gameObject.SetActive(false);

            // Both elements start hidden, and each extra argument turns on or positions one more
            // piece.
            if (args.Length > 1)
            {
                m_TxtGuide.gameObject.SetActive(true);
                m_TxtGuide.text = TDLanguageTable.Get(args[1].ToString());
            }
            if (args.Length > 2)
            {
                // The argument must implement IUINodeFinder, and the found node must be a
                // RectTransform.
                RectTransform nodeTrans = (args[2] as IUINodeFinder).FindNode() as RectTransform;
                m_TxtGuide.transform.position = nodeTrans.position;
            }

            if (args.Length > 3)
            {
                // The offset is parsed from a '|'-separated string and added in local space after
                // the world position is set above.
                m_TxtGuide.transform.localPosition += Qarth.Helper.String2Vector3(args[3].ToString(), '|');
            }

            if (args.Length > 4)
            {
                m_ImgGuideHand.gameObject.SetActive(true);

                RectTransform nodeTrans = (args[4] as IUINodeFinder).FindNode() as RectTransform;
                // This branch also reads args[5], so a caller that passes the hand start must pass
                // six arguments.
                RectTransform nodeTrans2 = (args[5] as IUINodeFinder).FindNode() as RectTransform;

                m_ImgGuideHand.transform.position = nodeTrans.position;
                // Moves the hand from the start node to the end node in one second at constant
                // speed, and SetLoops(-1) repeats it without end.
                m_ImgGuideHand.transform.DOMove(nodeTrans2.position, 1).SetEase(Ease.Linear).SetLoops(-1);
            }
        }
        

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }
    }
}
