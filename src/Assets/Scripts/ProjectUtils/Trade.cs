using System;
using UnityEngine;

/// <summary>
/// One negotiation with a buyer, seller or pawner. The offers stay -1 until they are set.
/// </summary>
public class Trade {

    private const float BASE_DISCOUNT_PERCENTAGE = 0.20f;
    private const float ASK_OFFER_PROBABILITY = 0.5f;
    private const float ASK_OFFER_IMPATIENT_PROBABILITY_MODIFIER = 0.2f;
    private const float ASK_OFFER_NO_ESTIMATE_MODIFIER = 0.2f;
    private const float LAST_CALL_INCREMENTAL_PROBABILITY = 0.3f;
    private const float LAST_CALL_IMPATIENT_PROBABILITY = 0.2f;
    private const int LAST_CALL_PATIENT_TURNS = 1;
    private const float NO_DEAL_FUCK_OFF_PROBABILITY = 0.1f;
    private const float BAD_COUNTER_OFFER_GREED_MODIFIER = -0.01f;
    private const float BAD_COUNTER_OFFER_DISCOUNT_PERCENTAGE = 0.05f;
    private const float COUNTER_OFFER_GREED_MODIFIER = -0.1f;
    private const float COUNTER_OFFER_BASE_MODIFIER = 0.6f;
    private const float IDENTIFY_FAKE_NPC_PROBABILITY = 0.8f;
    private const float IDENTIFY_FAKE_NPC_COMPETENCE_MODIFIER = 0.1f;
    private const float IDENTIFY_FAKE_EXPERT_SELLING_HINT_MODIFIER = 0.1f;
    private const float IDENTIFY_FAKE_DISCOUNT = 0.6f;

    private readonly Customer customer;
    private bool deal = false;
    private bool noDeal = false;
    private bool identifiedAsFake = false;
    private bool lastCall = false;
    private bool wtfAreUKiddingMe = false;
    private long customerOffer = -1;
    private long playerOffer = -1;
    private int offerCount = 0;
    private readonly int playerCharisma;
    private readonly long thresholdPrice;

    public Customer Customer {
        get { return customer; }
    }

    public bool Deal {
        get { return deal; }
        set { deal = value; }
    }

    public bool NoDeal {
        get { return noDeal; }
        set { noDeal = value; }
    }

    public bool IdentifiedAsFake {
        get { return identifiedAsFake; }
        set { identifiedAsFake = value; }
    }

    public bool LastCall {
        get { return lastCall; }
        set { lastCall = value; }
    }

    public bool WtfAreUKiddingMe {
        get { return wtfAreUKiddingMe; }
        set { wtfAreUKiddingMe = value; }
    }

    public long CustomerOffer {
        get { return customerOffer; }
        set { customerOffer = value; }
    }

    public long PlayerOffer {
        get { return playerOffer; }
        set { playerOffer = value; }
    }

    public int OfferCount {
        get { return offerCount; }
        set { offerCount = value; }
    }

    public Trade(Customer customer, int playerCharisma) {
        this.customer = customer;
        this.playerCharisma = playerCharisma;
        // Example with EstimatedPrice 1000 and a charisma modifier of 0: a seller's threshold is
        // 800 and a buyer's is 1200. Player offers worse than the threshold anger the customer.
        this.thresholdPrice = CalculateThresholdPrice();

        if (this.customer.Type != CustomerType.BUYER && this.customer.Type != CustomerType.SELLER && this.customer.Type != CustomerType.PAWNER) {
            string errorMessage = "Customer is neither seller nor buyer nor pawner";
            Debug.Log(errorMessage);
            throw new UnityException(errorMessage);
        }
        
        // CUSTOMER'S OFFER ASSESSMENT
        // If the Customer is too impatient or has no estimated price on the Item, he will immediately start the trade with a custom offer.
        if (CheckIfCustomerStartsWithOffer(this.customer.Impatient, this.customer.InventoryItem.EstimatedPrice > 0)) {
            this.customerOffer = this.customer.EstimatedPrice;
        }
    }

    public void CounterOffer(long counterOffer) {
        // CUSTOMER'S COUNTER OFFER ASSESSMENT
        if (this.noDeal || this.lastCall) {
            Debug.Log("Trade is not updatable");
            return;
        }

        this.playerOffer = counterOffer;
        this.offerCount++;

        // If Player is trading, the Customer has already established his goal for the trade. Or, Customer would have started with a custom offer which becomes his goal.
        if (this.customerOffer == -1) {
            this.customerOffer = this.customer.EstimatedPrice;
        }
        
        // SPECIAL CASE - FAKE ITEM
        // If Customer is a Buyer, he artificially buys Items, so he might notice it's a fake.
        if (this.customer.Type == CustomerType.BUYER && this.customer.InventoryItem.Item.Fake) {

            if (CheckIdentifiedAsFake()) {
                this.noDeal = true;
                this.identifiedAsFake = true;
                return;
            }
        }        

        // GENERIC CUSTOMER'S COUNTER OFFER ASSESSMENT
        // Customer evaluates his Offer.
        if (EvaluateCounterOffer()) {
            this.deal = true;
            // On a deal, customerOffer holds the agreed price, which is the player's offer.
            this.customerOffer = counterOffer;
            return;
        }

        // Counter Offer is not good for him, but let's see if this is a last call...
        this.lastCall = CheckLastCall();

        // Depending on the Offer, maybe the Customer is so outraged ... we couldn't even imagine ...
        this.wtfAreUKiddingMe = !IsThisOfferBetterForCustomer(this.customer.Type, this.thresholdPrice, this.playerOffer);

        // If this is the last turn of the trade for the Customer, let's see if this is the end, my friend.
        if (CheckNoDeal()) {
            this.noDeal = true;
            return;
        }

        // Between patience, greed, charisma, and whatever, results in a new Offer from the Customer.
        this.customerOffer = CalculateNewOffer();
        
        // If this new Offer is what you are asking for, let's make a deal!
        if (IsThisOfferBetterForCustomer(this.customer.Type, this.customerOffer, counterOffer)) {
            this.deal = true;
            this.customerOffer = counterOffer;
            return;
        }
    }

    private static bool CheckIfCustomerStartsWithOffer(bool customerIsImpatient, bool playerHasEstimatedPrice) {
        float customerOffersProbability = ASK_OFFER_PROBABILITY;

        if (customerIsImpatient) {
            customerOffersProbability += ASK_OFFER_IMPATIENT_PROBABILITY_MODIFIER;
        }

        if (!playerHasEstimatedPrice) {
            customerOffersProbability += ASK_OFFER_NO_ESTIMATE_MODIFIER;
        }
        
        return Utils.ProbabilityCheck(customerOffersProbability);
    }

    /// <summary>
    /// An offer past the threshold gives a negative chance. For example, a seller asking 1000 with
    /// threshold 800 gets an offer of 900, which gives a 0.5 chance.
    /// </summary>
    private bool EvaluateCounterOffer() {        
        if (IsThisOfferBetterForCustomer(this.customer.Type, this.customerOffer, this.playerOffer)) {
            return true;
        } else {
            return Utils.ProbabilityCheck((playerOffer - thresholdPrice) / (float)(customer.EstimatedPrice - thresholdPrice));
        }
    }

    private float CalculateMaximumPriceVariationPercentage() {
        return BASE_DISCOUNT_PERCENTAGE + PlayerSkillMethods.GetPriceVariationPercentageModifier(playerCharisma);
    }

    private long CalculateThresholdPrice() {
        float maximumPriceVariationPercentage = CalculateMaximumPriceVariationPercentage();
		float multiplier;

        switch (this.customer.Type) {
			case CustomerType.SELLER:
            case CustomerType.PAWNER:
                multiplier = 1 - maximumPriceVariationPercentage;
				break;
			case CustomerType.BUYER:
				multiplier = 1 + maximumPriceVariationPercentage;
				break;
			default:
				Debug.LogError("Trade - CalculateThresholdPrice - does not know how to work for customerType " + this.customer.Type);
				multiplier = 1;
				break;
        }

        return System.Convert.ToInt64(Mathf.Round(this.customer.EstimatedPrice * multiplier));
    }

    /// <summary>
    /// Gap between the two offers. It is positive while the player asks more than the buyer offers,
    /// or offers less than the seller asks.
    /// </summary>
    private long CalculateDeltaOffer() {
        switch (this.customer.Type) {
			case CustomerType.BUYER:
				return this.playerOffer - this.customerOffer;
			case CustomerType.SELLER:
            case CustomerType.PAWNER:
                return this.customerOffer - this.playerOffer;
			default:
				Debug.LogError("CalculateDeltaOffer does not know how to work for customerType " + this.customer.Type);
				return 0;
        }
    }

    private bool CheckLastCall() {
        // A patient customer never makes a last call on the first offer. An impatient one can.
        if (!this.customer.Impatient && this.offerCount <= 1) {
            return false;
        }

        // For example, impatient at offer 1 gives 0.2 + 0.3 = 0.5. Patient at offer 2 gives 0.6,
        // when the charisma modifier is 0.
        return Utils.ProbabilityCheck((customer.Impatient ? LAST_CALL_IMPATIENT_PROBABILITY : 0) + this.offerCount * (LAST_CALL_INCREMENTAL_PROBABILITY - PlayerSkillMethods.GetLastCallProbabilityModifier(this.playerCharisma)));
    }

    private bool CheckNoDeal() {
        if (!this.lastCall) {
            return false;
        }

        // There's a small chance (possibly an hatred to the Player) that Customer will get mad at Player's offer no matter what it is.
        if (Utils.ProbabilityCheck(NO_DEAL_FUCK_OFF_PROBABILITY)) {
            return true; // Alaaaartaaaaa!
        }

        // Well, if Player's offer was really bad and wors than what's requested too... Customer will tell him to fuck off.
        return this.wtfAreUKiddingMe;
    }

    private long CalculateNewOffer() {
        long counterOffer;

        // Customers take a bit of offence when other people just don't seem to be making fair offers or it is a really bad offer which is dissed.
        if (this.wtfAreUKiddingMe) {
            // For example, greed 2 gives 0.05 - 0.02 = 0.03, so a seller asking 1000 drops to 970.
            // Greedier customers concede less.
            float greedMultiplier = customer.Greed * BAD_COUNTER_OFFER_GREED_MODIFIER;
            float percentageModifier = BAD_COUNTER_OFFER_DISCOUNT_PERCENTAGE + greedMultiplier;
            float percentageMultiplierSign;

            switch (customer.Type) {
                case CustomerType.SELLER:
                case CustomerType.PAWNER:
                    percentageMultiplierSign = -1;
                    break;
                case CustomerType.BUYER:
                    percentageMultiplierSign = 1;
                    break;
                default:
				    Debug.LogError("Trade - CalculateNewOffer does not know how to apply percentageModifier for customerType " + customer.Type);
				    percentageMultiplierSign = 0;
				    break;
            }
            counterOffer = System.Convert.ToInt64(Mathf.Round(customerOffer * (1 + percentageMultiplierSign * percentageModifier))); // price sign = - for seller because he has to drop it
        } else {
            // The random term is 0..0.15. For example, a seller at 1000 offered 800 has a delta of
            // 200, and half of that is 100. With a random term of 0.05 and greed 1 the factor is
            // 0.6 - 0.05 - 0.1 = 0.45, so the new ask is 955 before rounding.
            float randomness = 0.01f * UnityEngine.Random.Range(0, 16);
            float playerModifier = PlayerSkillMethods.GetCounterOfferModifier(this.playerCharisma);
            float customerModifier = customer.Greed * COUNTER_OFFER_GREED_MODIFIER;
            long distanceFromOffer = System.Convert.ToInt64(Mathf.Round(System.Convert.ToInt64(Mathf.Round(CalculateDeltaOffer() * 0.5f)) * (COUNTER_OFFER_BASE_MODIFIER - randomness + playerModifier + customerModifier)));
            switch (customer.Type) {
                case CustomerType.SELLER:
                case CustomerType.PAWNER:
                    distanceFromOffer = -1 * distanceFromOffer; // is negative for seller because he has to drop it
                    break;
                case CustomerType.BUYER:
                    break;
                default:
				    Debug.LogError("Trade - CalculateNewOffer does not know how to apply distanceFromOffer for customerType " + customer.Type);
                    break;

            }
            counterOffer = customerOffer + distanceFromOffer;
        }

        counterOffer = RoundCustomerOffer(customer.Type, counterOffer);
        
        // It was a bad idea after all: keep the Customer's original Offer.
        if (IsThisOfferBetterForCustomer(customer.Type, customerOffer, counterOffer)) {
            counterOffer = customerOffer;
        }

        return counterOffer;
    }

    private bool CheckIdentifiedAsFake() {
        // For example, competence -3 gives 0.5, or 0.4 when an expert estimated the item.
        // Competence 3 gives 1.1 before the charisma modifier.
        float probability = IDENTIFY_FAKE_NPC_PROBABILITY + customer.Competence * IDENTIFY_FAKE_NPC_COMPETENCE_MODIFIER;
        bool expertHintModifier = customer.Type == CustomerType.BUYER && customer.InventoryItem.EstimatedByExpert;
        return Utils.ProbabilityCheck(probability - PlayerSkillMethods.GetFakeDiscoveryProbabilityModifier(playerCharisma) - (expertHintModifier ? IDENTIFY_FAKE_EXPERT_SELLING_HINT_MODIFIER : 0));
    }

    public static long GetFakeDiscountedPrice(long originalPrice) {
        // For example, 1000 becomes 600 before rounding.
        return Utils.GetPriceRoundedByIncrement(System.Convert.ToInt64(Mathf.Round(originalPrice * IDENTIFY_FAKE_DISCOUNT)), true);
    }

    /// <summary>
    /// Buyers want lower prices and sellers or pawners want higher ones. An equal price counts as
    /// acceptable.
    /// </summary>
    private static bool IsThisOfferBetterForCustomer(CustomerType customerType, long customerCheckingPrice, long receivedOffer) {
        switch (customerType) {
			case CustomerType.BUYER:
				return receivedOffer <= customerCheckingPrice;
			case CustomerType.SELLER:
            case CustomerType.PAWNER:
                return receivedOffer >= customerCheckingPrice;
			default:
				Debug.LogError("Trade - IsThisOfferBetterForCustomer does not know what to do for customerType " + customerType);
				return false;
        }
    }

    private static long RoundCustomerOffer(CustomerType customerType, long offer) {
        switch (customerType) {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                return Utils.GetPriceRoundedByIncrement(offer, true);
            case CustomerType.BUYER:
                return Utils.GetPriceRoundedByIncrement(offer, false);
            default:
				Debug.LogError("Trade - RoundCustomerOffer does not know what to do for customerType " + customerType);
				return Utils.GetPriceRoundedByIncrement(offer, true);
        }
    }

    public override string ToString() {
        return string.Format("[Trade: Customer={0}, Deal={1}, NoDeal={2}, IdentifiedAsFake={3}, LastCall={4}, WtfAreUKiddingMe={5}, CustomerOffer={6}, PlayerOffer={7}, OfferCount={8}, PlayerCharisma={9}, ThresholdPrice={10}]", customer.ToString(), deal, noDeal, identifiedAsFake, lastCall, wtfAreUKiddingMe, customerOffer, playerOffer, offerCount, playerCharisma, thresholdPrice);
    }
}
