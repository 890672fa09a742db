// Replacement for the carousel asset (Sidema.CarouselPro): its slots are its transform's children;
// it keeps the selected slot, steps it round the ends and calls onComplete when given one.
using System;
using UnityEngine;

namespace Sidema.CarouselPro
{
    public class Carousel : MonoBehaviour
    {
        public enum VisibilityTransitionType { NONE, UP, DOWN }

        public int m_SelectedSlotIndex;

        public void Next(Action onComplete)
        {
            SetSelection((m_SelectedSlotIndex + 1) % transform.childCount, onComplete);
        }

        public void Previous(Action onComplete)
        {
            SetSelection((m_SelectedSlotIndex + transform.childCount - 1) % transform.childCount, onComplete);
        }

        public void SetSelection(int index, Action onComplete)
        {
            m_SelectedSlotIndex = index;
            onComplete?.Invoke();
        }

        public void Show(VisibilityTransitionType transition, Action onComplete)
        {
            gameObject.SetActive(true);
            onComplete?.Invoke();
        }
    }
}
