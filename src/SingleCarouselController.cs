using Sidema.CarouselPro;
using UnityEngine;

public class SingleCarouselController : MonoBehaviour
{
    public Carousel carousel;
    private bool triggered;

    private void Update() {
        float axis = Input.GetAxis("Horizontal");
        // triggered allows one step per push. A push starts at 0.01, and triggered resets only
        // once the axis is back under it.
        if (!this.triggered && (Mathf.Abs(axis) >= 0.01f)) {
            this.triggered = true;
            if (axis < 0f) {
                 this.carousel.Previous(null);
            }
            else {
                this.carousel.Next(null);
            }
        }
        if (Mathf.Abs(axis) < 0.01f) {
            this.triggered = false;
        }
    }
}
