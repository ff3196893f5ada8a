using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The front of the game's customer list is the one being served; an empty list ends the day.
/// </summary>
public class CustomerQueue : MonoBehaviour {

    ///// SERIALIZE FIELDS /////

    [SerializeField]
    private MainGameCanvas mainGameCanvas = default;
    [SerializeField]
    private CustomerAsset customerAsset = default;

    ///// FIELDS /////

    private List<Customer> customers = default;

    ///// PROPERTIES /////

    public Customer FirstCustomer { get { return (customers == null || customers.Count == 0) ? null : customers[0]; } }

    ///// METHODS /////

    // The queue is the day's customers of the game, so a saved game keeps the ones still waiting
    public void Initialize() {
        customers = GameManager.Instance.Game.Customers;
        NextCustomer();
    }

    // The first customer goes to the back of the queue
    public void LaterCustomer() {
        // Needs at least one customer. With a single customer, Later brings the same one back.
        Customer customer = customers[0];
        customers.RemoveAt(0);
        customers.Add(customer);
        NextCustomer();
    }

    // The first customer leaves
    public void DismissCustomer() {
        customers.RemoveAt(0);
        NextCustomer();
    }

    private void NextCustomer() {
        if (FirstCustomer == null) {
            mainGameCanvas.ReadyToEndDay();
            return;
        }
        customerAsset.Initialize(FirstCustomer);
        SoundManager.Instance.PlayCustomerEnterSound();
        mainGameCanvas.ReadyToTalk();
    }
}
