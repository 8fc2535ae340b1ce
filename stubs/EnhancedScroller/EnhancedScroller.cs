// Stand-in for EnhancedUI.EnhancedScroller: a list scroller that asks its delegate for the number
// of cells, their sizes and a cell view for each; it keeps the layout (offsets, scroll position)
// and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
    }

    public class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum
        {
            Vertical,
            Horizontal,
        }

        public ScrollDirectionEnum scrollDirection;
        public float spacing;
        public RectOffset padding = new RectOffset();
        public bool snapping;

        private readonly List<float> _offsets = new List<float>();
        private readonly List<float> _sizes = new List<float>();
        private readonly List<EnhancedScrollerCellView> _cellViews = new List<EnhancedScrollerCellView>();
        private float _scrollPosition;

        public IEnhancedScrollerDelegate Delegate { get; set; }

        /// <summary>
        /// Kept between 0 and the length the cells overflow the scroller by.
        /// </summary>
        public float ScrollPosition
        {
            get { return _scrollPosition; }
            set { _scrollPosition = Mathf.Clamp(value, 0f, ScrollSize); }
        }

        private float ScrollSize
        {
            get { return Mathf.Max(0f, ContentSize - ViewportSize); }
        }

        private float ContentSize
        {
            get
            {
                float size = scrollDirection == ScrollDirectionEnum.Vertical ? padding.top + padding.bottom : padding.left + padding.right;
                for (int i = 0; i < _sizes.Count; ++i)
                {
                    size += _sizes[i] + (i > 0 ? spacing : 0f);
                }
                return size;
            }
        }

        private float ViewportSize
        {
            get
            {
                var rectTransform = transform as RectTransform;
                if (rectTransform == null)
                {
                    return 0f;
                }
                return scrollDirection == ScrollDirectionEnum.Vertical ? rectTransform.rect.height : rectTransform.rect.width;
            }
        }

        /// <summary>
        /// Drops the cell views made so far, lays the cells out again from the delegate's count and
        /// sizes, and asks it for the view of each cell; the scroll position goes to the given
        /// fraction of the scrollable length.
        /// </summary>
        public void ReloadData(float scrollPositionFactor = 0f)
        {
            foreach (EnhancedScrollerCellView cellView in _cellViews)
            {
                if (cellView != null)
                {
                    Destroy(cellView.gameObject);
                }
            }
            _cellViews.Clear();
            _offsets.Clear();
            _sizes.Clear();
            if (Delegate == null)
            {
                return;
            }
            int count = Delegate.GetNumberOfCells(this);
            float offset = scrollDirection == ScrollDirectionEnum.Vertical ? padding.top : padding.left;
            for (int i = 0; i < count; ++i)
            {
                float size = Delegate.GetCellViewSize(this, i);
                _offsets.Add(offset);
                _sizes.Add(size);
                offset += size + spacing;
            }
            for (int i = 0; i < count; ++i)
            {
                Delegate.GetCellView(this, i, i);
            }
            ScrollPosition = scrollPositionFactor * ScrollSize;
        }

        /// <summary>
        /// A new view from the prefab, placed in the scroller.
        /// </summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cellView = Instantiate(cellPrefab);
            cellView.transform.SetParent(transform, false);
            cellView.gameObject.SetActive(true);
            _cellViews.Add(cellView);
            return cellView;
        }

        /// <summary>
        /// Scrolls so the cell's start (plus cellOffset of its size) sits scrollerOffset of the
        /// scroller's length from its start.
        /// </summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f)
        {
            if (dataIndex < 0 || dataIndex >= _offsets.Count)
            {
                return;
            }
            ScrollPosition = _offsets[dataIndex] + cellOffset * _sizes[dataIndex] - scrollerOffset * ViewportSize;
        }
    }
}
