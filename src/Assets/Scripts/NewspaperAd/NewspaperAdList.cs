using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scatters the day's employees, auctions, daily tips and articles at random across the child ads,
/// one item per slot.
/// </summary>
public class NewspaperAdList : MonoBehaviour
{
    /// <summary>
    /// Must equal both the child count and the combined size of the four newspaper lists; a
    /// mismatch in either is only logged.
    /// </summary>
    public const int TOTAL_NEWSPAPER_SLOTS = 10;

    // Lista contenente gli slot disponibili per la generazione
    private List<int> availableAdPositionsList;

    // Inizializza gli annunci in modo randomico in tutte le posizioni disponibili
    public void Initialize()
    {
        int originalProcessedSlot = TOTAL_NEWSPAPER_SLOTS;

        // Controllo se il numero di slots coincide con i figli
        if (originalProcessedSlot != this.transform.childCount)
        {
            Debug.LogError("NewspaperAdList: this.transform.childCount and TOTAL_ARTICLE_SLOTS constant are different! Check code and fix this immediately!");
        }

        // La inizializzo per poter utilizzare il numero di slot esatti
        InitializeAdPositionsList();
        // Loop order does not decide placement, because every ad draws a random free position.
        int processedSlot = 0;

        // Assegno gli articoli in modo random
        foreach (Employee employee in GameManager.Instance.Game.EmployeesForNewspaper)
        {
            GetRandomAvailableNewspaperAd().InitializeEmployeeAd(employee);
            processedSlot++;
        }

        foreach (AuctionEvent auction in GameManager.Instance.Game.AuctionsForNewspaper)
        {
            GetRandomAvailableNewspaperAd().InitializeAuctionAd(auction);
            processedSlot++;
        }

        foreach (ArticleDailyTip dailyTip in GameManager.Instance.Game.DailyTipsForNewspaper)
        {
            GetRandomAvailableNewspaperAd().InitializeNewspaperDailyTipArticle(dailyTip);
            processedSlot++;
        }

        foreach (Article article in GameManager.Instance.Game.ArticlesForNewspaper)
        {
            GetRandomAvailableNewspaperAd().InitializeNewspaperArticle(article);
            processedSlot++;
        }

        // Controlla che positionsLeft e processedSlot abbiamo lo stesso valore
        if (originalProcessedSlot != processedSlot)
        {
            // If the lists hold fewer than 10 items, the unused slots keep whatever they showed
            // before. With more than 10, the free positions run out and
            // GetNextRandomAvailablePosition returns -1.
            Debug.LogError("NewspaperAdList: positionsLeft and processedSlot are different! Check code and fix this immediately!");
        }
    }

    // Ritorna un annuncio random delle posizioni disponibili
    private NewspaperAd GetRandomAvailableNewspaperAd()
    {
        return this.transform.GetChild(GetNextRandomAvailablePosition()).GetComponent<NewspaperAd>();
    }

    // Inizializza la lista
    private void InitializeAdPositionsList()
    {
        // Rebuilt on each Initialize, so every call starts with positions 0 to 9 free.
        availableAdPositionsList = new List<int>();

        for (int i = 0; i < TOTAL_NEWSPAPER_SLOTS; i++)
        {
            availableAdPositionsList.Add(i);
        }
    }

    // Recupera e rimuove un elemento da availableAdPositionsList collocato in modo random
    private int GetNextRandomAvailablePosition()
    {
        if (availableAdPositionsList.Count == 0)
        {
            Debug.LogError("NewspaperAdList - GetNextRandomAvailablePosition has no available position left!");
            return -1;
        }

        int randomIndex = Utils.GetRandomIndexForList(availableAdPositionsList.Count);

        int position = availableAdPositionsList[randomIndex];

        // Removing the drawn entry means no position is handed out twice. Example: from [0..9],
        // random index 3 yields position 3 and leaves nine entries.
        availableAdPositionsList.RemoveAt(randomIndex);

        return position;
    }
}
