/*
 * Links carousels for choosing a character or boat, and keeps the texts, price and selection
 * buttons, and purchase fields matched to the selected slot of carousels[0]. Horizontal input or
 * UI buttons call onNext or onPrevious. These step the current carousel and the one after it, then
 * ChangeSpecs fills the texts from objectSpecs and writes the slot into PurchasingProducts and
 * MainMenu. Vertical input moves currentCarouselIndex, and changingCarousel blocks further moves
 * until the Show callback clears it. The position methods jump straight to slots 0, 1 or 2.
 */
using Sidema.CarouselPro;
using UnityEngine;
using UnityEngine.UI;

public class MultiCarouselsController : MonoBehaviour
{
    public Carousel[] carousels = new Carousel[0];
    /// <summary>
    /// Index of the carousel that is stepped. The carousel at index + 1 is stepped with it, so the
    /// index stays between 0 and Length - 2.
    /// </summary>
    private int currentCarouselIndex;
    /// <summary>
    /// Set while a vertical Show transition runs, and cleared by OnChangedCarousel. The Next and
    /// Previous callbacks also clear it.
    /// </summary>
    private bool changingCarousel;
    private bool triggered;
    public GameObject lockDescib;
    public GameObject charPriceButton;
    public GameObject boatPriceButton;
    public GameObject selectedBoatButton;
    public GameObject selectedCharButton;
    public GameObject characterPanel;
    public GameObject boatPanel;
    public Text objectName;
    public Text objectDescipt;
    public Text objectPrice;
    public AudioSource buttonClicked;
    private int selectedNum;
    /// <summary>
    /// Set in Start from objectSpecs.Length, after the first ChangeSpecs call.
    /// </summary>
    private int totalObjects;
	public PurchasingProducts purchasingProducts;
    public ObjectSpecs[] objectSpecs = new ObjectSpecs[3];
	public string[] charPrice;
	public string[] boatPrice;

    private void Start() {
        // Replaces the inspector array with every Carousel under this object, inactive ones
        // included, so the order follows the hierarchy. Start and the step methods index [0] and
        // [1], so at least two are needed.
        this.carousels = base.gameObject.GetComponentsInChildren<Carousel>(true);
        this.ChangeSpecs(0);
        this.totalObjects = this.objectSpecs.Length;
        this.carousels[0].Show(Carousel.VisibilityTransitionType.NONE, null);
        this.carousels[1].Show(Carousel.VisibilityTransitionType.NONE, null);
        this.lockDescib.SetActive(false);
    }

    private void OnChangedCarousel() {
        this.changingCarousel = false;
    }

    private void Update() {
        float axis = Input.GetAxis("Horizontal");
        // triggered allows one step per push, as in SingleCarouselController; onPrevious and onNext
        // step the carousels together and refresh the specs.
        if (!this.triggered && (Mathf.Abs(axis) >= 0.01f)) {
            this.triggered = true;
            if (axis < 0f) {
                this.onPrevious();
            }
            else {
                this.onNext();
            }
        }
        if (Mathf.Abs(axis) < 0.01f) {
            this.triggered = false;
        }
        axis = Input.GetAxis("Vertical");
        if ((Mathf.Abs(axis) > 0f) && !this.changingCarousel) {
            // A negative vertical axis moves to the next carousel down the array, shown with the
            // UP transition. The buttons also step the carousel after the current one, so the
            // index stops at Length - 2.
            if (axis < 0f) {
                if (this.currentCarouselIndex < (this.carousels.Length - 2)) {
                    this.currentCarouselIndex++;
                    this.carousels[this.currentCarouselIndex].Show(Carousel.VisibilityTransitionType.UP, delegate {
                        this.OnChangedCarousel();
                    });
                    this.changingCarousel = true;
                }
            }
            else if (this.currentCarouselIndex > 0) {
                this.currentCarouselIndex--;
                this.carousels[this.currentCarouselIndex].Show(Carousel.VisibilityTransitionType.DOWN, delegate {
                    this.OnChangedCarousel();
                });
                this.changingCarousel = true;
            }
        }
    }

    public void onNext()
    {
        this.carousels[this.currentCarouselIndex].Next(delegate {
            this.OnChangedCarousel();
        });
		this.carousels[this.currentCarouselIndex + 1].Next(delegate {
            this.OnChangedCarousel();
        });
        this.lockDescib.SetActive(false);
        // Both branches pass the slot unchanged. With 3 specs, slots 0 and 1 take the first branch
        // and slot 2 takes the second. A negative slot, or one past the last spec, leaves the
        // texts as they were. The slot is read right after Next is called, so it is whatever
        // carousels[0] holds at that point.
        if (this.carousels[0].m_SelectedSlotIndex >= 0 && this.carousels[0].m_SelectedSlotIndex < (this.totalObjects - 1))
        {
            this.ChangeSpecs(this.carousels[0].m_SelectedSlotIndex);
        }
        else if (this.carousels[0].m_SelectedSlotIndex == (this.totalObjects - 1))
        {
            this.ChangeSpecs(this.totalObjects - 1);
        }
    }

    public void onPrevious()
    {
		// Only onPrevious plays the click sound.
		this.buttonClicked.Play();
        this.carousels[this.currentCarouselIndex].Previous(delegate {
            this.OnChangedCarousel();
        });
		this.carousels[this.currentCarouselIndex + 1].Previous(delegate {
            this.OnChangedCarousel();
        });
        this.lockDescib.SetActive(false);
        if (this.carousels[0].m_SelectedSlotIndex >= 0 && this.carousels[0].m_SelectedSlotIndex < this.totalObjects)
        {
            this.ChangeSpecs(this.carousels[0].m_SelectedSlotIndex);
        }
    }

    /// <summary>
    /// specNo picks the text and price. The purchase index, the price-array key and the MainMenu
    /// number are read from carousels[0].m_SelectedSlotIndex instead, and callers pass that same
    /// slot. If neither panel is active, only the texts and purchase fields change.
    /// </summary>
    public void ChangeSpecs(int specNo)
    {
        this.objectName.text = objectSpecs[specNo].objectNameText;
		this.objectDescipt.text = objectSpecs[specNo].objectDescripText;
		this.objectPrice.text = objectSpecs[specNo].objectPrice.ToString();
        this.purchasingProducts.currentObjectPrice = objectSpecs[specNo].objectPrice;
		this.purchasingProducts.currentObjectIndex = this.carousels[0].m_SelectedSlotIndex;

		if(characterPanel.activeSelf)
		{
			// A saved int of 1 under the key charPrice[slot] hides the price button, and so does
			// slot 0.
			if(PlayerPrefs.GetInt(charPrice[this.carousels[0].m_SelectedSlotIndex])== 1 || this.carousels[0].m_SelectedSlotIndex == 0)
			{
				this.charPriceButton.SetActive(false);
			}
			else
			{
				this.charPriceButton.SetActive(true);
			}
			
			MainMenu.characterNumber  = this.carousels[0].m_SelectedSlotIndex;
			// The selected button shows only when the saved characterNumber equals the slot just
			// written to MainMenu.
			if(PlayerPrefs.GetInt("characterNumber") == MainMenu.characterNumber)
			{
				this.selectedCharButton.SetActive(true);
			}
			else
			{
				this.selectedCharButton.SetActive(false);
			}
		}
		else if(boatPanel.activeSelf)
		{
			// Same rule as for characters, using boatPrice as the keys and boatPrice button.
			if(PlayerPrefs.GetInt(boatPrice[this.carousels[0].m_SelectedSlotIndex])== 1 || this.carousels[0].m_SelectedSlotIndex == 0)
			{
				this.boatPriceButton.SetActive(false);
			}
			else
			{
				this.boatPriceButton.SetActive(true);
			}
			MainMenu.boatNumber  = this.carousels[0].m_SelectedSlotIndex;
			if(PlayerPrefs.GetInt("boatNumber") == MainMenu.boatNumber)
			{
				this.selectedBoatButton.SetActive(true);
			}
			else
			{
				this.selectedBoatButton.SetActive(false);
			}
		}
    }

    public void zeroPosition()
    {
        // Sets the slot first so that ChangeSpecs reads it. SetSelection then moves both stepped
        // carousels to that slot. FirstPosition and SecondPosition do the same for slots 1 and 2.
        this.carousels[0].m_SelectedSlotIndex = 0;
        this.ChangeSpecs(0);
        this.carousels[this.currentCarouselIndex].SetSelection(this.carousels[0].m_SelectedSlotIndex, null);
        this.carousels[this.currentCarouselIndex + 1].SetSelection(this.carousels[0].m_SelectedSlotIndex, null);
        this.lockDescib.SetActive(false);
    }

    public void FirstPosition()
    {
        this.carousels[0].m_SelectedSlotIndex = 1;
        this.ChangeSpecs(1);
        this.carousels[this.currentCarouselIndex].SetSelection(this.carousels[0].m_SelectedSlotIndex, null);
        this.carousels[this.currentCarouselIndex + 1].SetSelection(this.carousels[0].m_SelectedSlotIndex, null);
        this.lockDescib.SetActive(false);
    }

    public void SecondPosition()
    {
        this.carousels[0].m_SelectedSlotIndex = 2;
        this.ChangeSpecs(2);
        this.carousels[this.currentCarouselIndex].SetSelection(this.carousels[0].m_SelectedSlotIndex, null);
        this.carousels[this.currentCarouselIndex + 1].SetSelection(this.carousels[0].m_SelectedSlotIndex, null);
        this.lockDescib.SetActive(false);
    }
}
