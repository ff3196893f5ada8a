/*
 * Shows one newspaper slot that can hold an employee, an auction, a daily tip or an article. Each
 * of the four public Initialize methods passes its own type tag and object to the private
 * Initialize, which stores both, makes the button clickable, sets the circle and check colours and
 * writes the title. ArticleButton later reads the stored pair again to open the matching window,
 * and ArticleUsed marks the slot as spent. The tag and the object's real type must agree: if they
 * don't, an error is logged and the title or window for that case is skipped.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NewspaperAd : MonoBehaviour
{
    // Titolo, cerchio colorato e spunta dell'annuncio
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private GameObject circle;
    [SerializeField] private GameObject check;

    /// <summary>
    /// Set together with content in Initialize; the switches in Initialize, GetGraphicColor and
    /// ArticleButton pick their case from this value and then cast content to match it.
    /// </summary>
    private NewspaperAdType newspaperAdType;
    /// <summary>
    /// Stored as object so one field can hold any of the four kinds; each use casts it back with
    /// "as", which gives null on a mismatch instead of throwing.
    /// </summary>
    private object content;

    // Colori per i vari tipi di annunci
    private static readonly Color32 COLOR_EMPLOYEE = new Color32(128, 190, 153, 200);
    private static readonly Color32 COLOR_AUCTION = new Color32(217, 153, 42, 200);
    private static readonly Color32 COLOR_DAILY_TIP = new Color32(155, 157, 250, 200);

    /// <summary>
    /// ARTICLE is the only kind that GetGraphicColor gives no colour, so article slots show no
    /// circle.
    /// </summary>
    public enum NewspaperAdType
    {
        EMPLOYEE,
        AUCTION,
        DAILY_TIP,
        ARTICLE,
    }

    public void InitializeEmployeeAd(Employee employee)
    {
        Initialize(NewspaperAdType.EMPLOYEE, employee);
    }

    public void InitializeAuctionAd(AuctionEvent auctionEvent)
    {
        Initialize(NewspaperAdType.AUCTION, auctionEvent);
    }

    public void InitializeNewspaperDailyTipArticle(ArticleDailyTip articleDailyTip)
    {
        Initialize(NewspaperAdType.DAILY_TIP, articleDailyTip);
    }

    public void InitializeNewspaperArticle(Article article)
    {
        Initialize(NewspaperAdType.ARTICLE, article);
    }

    /// <summary>
    /// Also resets a slot that was used before, because interactable goes back to true here and
    /// InitializeGraphics hides the check again.
    /// </summary>
    private void Initialize(NewspaperAdType newspaperAdType, object content)
    {
        this.content = content;
        this.newspaperAdType = newspaperAdType;

        this.GetComponent<Button>().interactable = true;

        InitializeGraphics(this.newspaperAdType, content);

        switch (this.newspaperAdType)
        {
            case NewspaperAdType.EMPLOYEE:
                // On a mismatch, such as EMPLOYEE with an AuctionEvent, the cast gives null and
                // title.text keeps whatever it showed before.
                Employee employee;
                if ((employee = this.content as Employee) != null)
                {
                    // The localized title has its "emp" placeholder replaced by the capitalized
                    // employee type name.
                    title.text = TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("startDayAdTitleEmployee"), "emp", TextService.Capitalize(employee.Type.GetName()));
                }
                else
                {
                    Debug.LogError("NewspaperAd - Initialize: Errore critico tra newspaperAdType " + this.newspaperAdType.ToString() + " e l'oggetto passato!");
                }
                break;
            case NewspaperAdType.AUCTION:
                AuctionEvent auctionEvent;
                if ((auctionEvent = this.content as AuctionEvent) != null)
                {
                    title.text = TextService.GetAuctionAdTitle(auctionEvent.AuctionType);
                }
                else
                {
                    Debug.LogError("NewspaperAd - Initialize: Errore critico tra newspaperAdType " + this.newspaperAdType.ToString() + " e l'oggetto passato!");
                }
                break;
            case NewspaperAdType.DAILY_TIP:
                ArticleDailyTip articleDailyTip;
                if ((articleDailyTip = this.content as ArticleDailyTip) != null)
                {
                    title.text = articleDailyTip.Title;
                }
                else
                {
                    Debug.LogError("NewspaperAd - Initialize: Errore critico tra newspaperAdType " + this.newspaperAdType.ToString() + " e l'oggetto passato!");
                }
                break;
            case NewspaperAdType.ARTICLE:
                Article article;
                if ((article = this.content as Article) != null)
                {
                    title.text = article.Title;
                }
                else
                {
                    Debug.LogError("NewspaperAd - Initialize: Errore critico tra newspaperAdType " + this.newspaperAdType.ToString() + " e l'oggetto passato!");
                }
                break;
            default:
                Debug.LogError("NewspaperAd - Initialize: non so come inizializzarmi per il NewspaperAdType " + this.newspaperAdType.ToString());
                break;
        }
    }

    // Inizializza gli oggetti grafici interni (cerchio colorato e spunta)
    private void InitializeGraphics(NewspaperAdType newspaperAdType, object content)
    {
        // The check starts hidden and is shown only by ArticleUsed.
        check.SetActive(false);

        Color32? graphicColor = GetGraphicColor(newspaperAdType, content);

        if (graphicColor.HasValue)
        {
            circle.GetComponent<Image>().color = graphicColor.Value;
            // The check gets the same colour as the circle, so it matches the circle once
            // ArticleUsed shows it; for ARTICLE slots it keeps its previous colour.
            check.GetComponent<Image>().color = graphicColor.Value;

            circle.SetActive(true);
        } 
        else
        {
            circle.SetActive(false);
        }
    }

    // Colore del cerchio in base al tipo di annuncio (rosso per i consigli di avvertimento)
    private Color32? GetGraphicColor(NewspaperAdType newspaperAdType, object content)
    {
        // Returns null for ARTICLE and for unknown kinds, and InitializeGraphics then hides the
        // circle.
        switch (newspaperAdType)
        {
            case NewspaperAdType.EMPLOYEE:
                return COLOR_EMPLOYEE;
            case NewspaperAdType.AUCTION:
                return COLOR_AUCTION;
            case NewspaperAdType.DAILY_TIP:
                ArticleDailyTip articleDailyTip;
                // A tip whose IsWarning is true uses the shared red text colour; a normal tip, or
                // content that isn't an ArticleDailyTip, gets COLOR_DAILY_TIP.
                return (articleDailyTip = content as ArticleDailyTip) != null && articleDailyTip.IsWarning ? TextService.RED_TEXT_COLOR : COLOR_DAILY_TIP;
            case NewspaperAdType.ARTICLE:
                return null;
            default:
                Debug.LogError("NewspaperAd - GetGraphicColor: non so che colore usare per il NewspaperAdType " + newspaperAdType);
                return null;
        }
    }

    // Apre la finestra di descrizione 
    public void ArticleButton()
    {
        // The sound plays before the switch, so it plays even when the cast fails and no window
        // opens.
        SoundManager.Instance.PlayNewspaperArticleSound();

        switch (newspaperAdType)
        {
            case NewspaperAdType.EMPLOYEE:
                Employee employee;
                if ((employee = content as Employee) != null)
                {
                    // This slot passes itself as caller, so the hire window has a reference back
                    // to the ad that opened it.
                    AllWindowsCanvas.Instance.ShowHireEmployeeAdWindow(this, employee);
                }
                else
                {
                    Debug.LogError("NewspaperAd - ArticleButton: Errore critico tra newspaperAdType " + newspaperAdType.ToString() + " e l'oggetto passato!");
                }
                break;
            case NewspaperAdType.AUCTION:
                AuctionEvent auctionEvent;
                if ((auctionEvent = content as AuctionEvent) != null)
                {
                    AllWindowsCanvas.Instance.ShowAuctionAdWindow(this, auctionEvent);
                }
                else
                {
                    Debug.LogError("NewspaperAd - ArticleButton: Errore critico tra newspaperAdType " + newspaperAdType.ToString() + " e l'oggetto passato!");
                }
                break;
            case NewspaperAdType.DAILY_TIP:
                ArticleDailyTip articleDailyTip;
                if ((articleDailyTip = content as ArticleDailyTip) != null)
                {
                    // Tips and articles need no special window: their title and description go to
                    // the shared generic window.
                    AllWindowsCanvas.Instance.ShowGenericWindow(articleDailyTip.Title, articleDailyTip.Description);
                }
                else
                {
                    Debug.LogError("NewspaperAd - ArticleButton: Errore critico tra newspaperAdType " + newspaperAdType.ToString() + " e l'oggetto passato!");
                }
                break;
            case NewspaperAdType.ARTICLE:
                Article article;
                if ((article = content as Article) != null)
                {
                    AllWindowsCanvas.Instance.ShowGenericWindow(article.Title, article.Description);
                }
                else
                {
                    Debug.LogError("NewspaperAd - ArticleButton: Errore critico tra newspaperAdType " + newspaperAdType.ToString() + " e l'oggetto passato!");
                }
                break;
            default:
                Debug.LogError("NewspaperAd - ArticleButton: non so cosa fare per il NewspaperAdType " + newspaperAdType.ToString());
                break;
        }
    }

    // Chiamato alla selezione dell'oggetto
    public void ArticleUsed()
    {
        // Disabling the button stops ArticleButton from being clicked again until the next
        // Initialize.
        this.GetComponent<Button>().interactable = false;

        check.SetActive(true);
    }
}
