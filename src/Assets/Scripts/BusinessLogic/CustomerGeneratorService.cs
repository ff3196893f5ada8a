/*
 * Builds random customers for the shop and for auctions, gives them an item, and sets the price
 * they expect for it. GenerateNewCustomer rolls identity, type, greed, competence, impatience and
 * collector traits. One of the item-assigning methods then fills InventoryItem, and
 * AssignEstimatedPriceOnCustomer turns that item's FinalPrice and the customer's traits into
 * EstimatedPrice through CalculateEstimatedPrice. The item step needs the customer's type to match
 * already; otherwise it logs an error and does nothing. The auction helpers chain these same
 * calls, and GenerateCustomersQueueLength separately decides how long a queue is.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CustomerGeneratorService {

    // Customers Factories
    private const float COLLECTOR_MODIFIER = 0.1f;
    /// <summary>
    /// Caps the buyer chance, so even a shop whose whole stock is sellable leaves at least 10% for
    /// pawners and sellers.
    /// </summary>
    private const float MAXIMUM_BUYER_PROBABILITY = 0.9f;
    private const float PAWNER_PROBABILITY = 0.1f;
    private const float ESTIMATED_PRICE_GREED_MODIFIER = 0.1f;
    /// <summary>
    /// Competence and greed both span -3..3 inclusive, and the deviation and confidence tables
    /// below cover exactly these seven values.
    /// </summary>
    private const int MAXIMUM_NPC_SKILL_VALUE = 3;
    private const int MINIMUM_NPC_SKILL_VALUE = -3;
    /// <summary>
    /// Impatience chance at the lowest fame level (cast value 1); each further level adds
    /// IMPATIENT_LEVEL_MODIFIER.
    /// </summary>
    private const float IMPATIENT_BASE_PROBABILITY = 0.15f;
    private const float IMPATIENT_LEVEL_MODIFIER = 0.07f;

    // Auctions
    private const int NUMBER_OF_BUYER_CUSTOMERS_TO_GENERATE = 3;

    // Customers Queue
    private const float BASE_QUEUE_PERCENTAGE = 0.5f;
    /// <summary>
    /// Upper bound on the summed rarity bonus; GetCustomerBonusByRarity stops scanning once the sum
    /// reaches it.
    /// </summary>
    private const float MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY = .4f;

    /// <summary>
    /// Sellers and pawners ask 10% less, and the sign is flipped for buyers so they pay 10% more;
    /// both tilt prices toward the player.
    /// </summary>
    private const float CUSTOMER_PRICE_MODIFIER_TO_INCREASE_PLAYER_GAIN = -.1f;
    private const float PAWNER_PRICE_MODIFIER = -.4f;

    public static Customer GenerateNewCustomer(FameLevel fameLevel, Shop shop, int playerInsight, bool isAuction, CustomerType? forcedCustomerType =  null) {
        Customer customer = new Customer();

        // Generality must be set first, because AssignVisualDetails reads its Gender.
        customer.Generality = DatabaseManager.Instance.DataService.FindRandomGenerality();

        // Only this branch touches shop, so a caller passing a null shop must force a type.
        if (forcedCustomerType == null) {
            customer.Type = GenerateCustomerType(shop.GetRatioOfSellableItems());
        } else {
            customer.Type = (CustomerType) forcedCustomerType;
        }

        customer.Greed = GenerateGreedScore(fameLevel);
        customer.Competence = GenerateCompetenceScore();
        // Without a shop, the bouncer adds nothing to the impatience chance.
        float bouncerModifier = 0f;
        if (shop != null) {
            bouncerModifier = shop.GetImpatientModifierByBouncer();
        }
        customer.Impatient = GenerateImpatientTrait(fameLevel, bouncerModifier);
        customer.Collector = GenerateCollectorTrait();
        customer.VisibleSkillList = PlayerSkillMethods.GetVisibleNPCSkillsByInsight(playerInsight);

        // Auction customers get no body, dress, face, hair or skin colour.
        if (!isAuction) {
            AssignVisualDetails(customer);
        }
        
        return customer;
    }


    /// <summary>
    /// Picks one of the shop's sellable items for a buyer and prices it. A wrong customer type or
    /// an empty choice logs an error and leaves the customer untouched.
    /// </summary>
    public static void AssignNewItemForBuyerCustomer(Customer customer, DifficultyLevel difficultyLevel, Shop shop, float activeEncounterEffectItemPriceModifier) {
        if (customer.Type != CustomerType.BUYER) {
            Debug.LogError("GenerateNewItemForBuyerCustomer called for a " + customer.Type + " customer!");
            return;
        }

        InventoryItem inventoryItem = shop.GetRandomSellableItem(true);

        if (inventoryItem == null) {
            Debug.LogError("GenerateNewItemForBuyerCustomer for an empty sellableItemList");
            return;
        }

        customer.InventoryItem = inventoryItem;
        AssignEstimatedPriceOnCustomer(customer, difficultyLevel, activeEncounterEffectItemPriceModifier);
    }


    /// <summary>
    /// Wraps either a freshly generated item or forcedItem in a new InventoryItem. The player's
    /// competence estimate and insight fake check run on it before the customer's price is set from
    /// Item.FinalPrice.
    /// </summary>
    public static void AssignNewItemForSellerAndPawnerCustomer(Customer customer, FameLevel fameLevel, DifficultyLevel difficultyLevel, int playerCompetence, int playerInsight, bool isAuction, float activeEncounterEffectItemPriceModifier, float activeEncounterEffectFakeModifier, Item forcedItem = null) {
        if (customer.Type != CustomerType.SELLER && customer.Type != CustomerType.PAWNER) {
            Debug.LogError("GenerateNewItemForSellerCustomer called for a " + customer.Type + " customer!");
            return;
        }

        if (forcedItem == null) {
            customer.InventoryItem = new InventoryItem(ItemGeneratorService.GenerateNewItem(fameLevel, activeEncounterEffectFakeModifier));
        } else {
            customer.InventoryItem = new InventoryItem(forcedItem);
        }
        customer.InventoryItem.Estimate(playerCompetence, isAuction);
        customer.InventoryItem.CheckFake(playerInsight);

        AssignEstimatedPriceOnCustomer(customer, difficultyLevel, activeEncounterEffectItemPriceModifier);
    }

    /// <summary>
    /// Shared guard: a null customer, no inventory item, or an inventory item without Item logs an
    /// error and leaves EstimatedPrice unchanged.
    /// </summary>
    public static void AssignEstimatedPriceOnCustomer(Customer customer, DifficultyLevel difficultyLevel, float activeEncounterEffectItemPriceModifier) {
        if (customer == null || !customer.HasInventoryItem || customer.InventoryItem.Item == null) {
            Debug.LogError("AssignEstimatedPriceOnCustomer cannot work without Customer, InventoryItem and Item!");
            return;
        }

        customer.EstimatedPrice = CalculateEstimatedPrice(customer.Type, difficultyLevel, customer.InventoryItem.Item.FinalPrice, customer.Greed, customer.Competence, customer.Collector, activeEncounterEffectItemPriceModifier);
    }

    /// <summary>
    /// The body must be chosen before the dress, because the dress id depends on both gender and
    /// body id.
    /// </summary>
    private static void AssignVisualDetails(Customer customer) {
        customer.BodyId = AssetBundleManager.GetRandomCustomerBodyId(customer.Generality.Gender);
        customer.DressId = AssetBundleManager.GetRandomCustomerDressId(customer.Generality.Gender, customer.BodyId);
        customer.FaceId = AssetBundleManager.GetRandomCustomerFaceId(customer.Generality.Gender);
        customer.HairId = AssetBundleManager.GetRandomCustomerHairId(customer.Generality.Gender);
        customer.SkinColor = SkinColorMethods.GetRandomSkinColor();
    }

    private static int GenerateCompetenceScore() {
        // Unity's integer Random.Range excludes its maximum, hence the +1 to reach 3.
        return Random.Range(MINIMUM_NPC_SKILL_VALUE, MAXIMUM_NPC_SKILL_VALUE + 1);
    }

    private static int GenerateGreedScore(FameLevel fameLevel) {
        int[] probabilityPolynomialDistributionLevel5 = {1, 1, 2, 3, 4, 5, 6, 7, 6, 5, 4, 3, 2, 1, 1};

        // Slides a seven-wide window over the fifteen weights, and the start moves down by one per
        // fame level. With (int) fameLevel 1 the window is indices 8..14 (weights 6,5,4,3,2,1,1),
        // which favours low greed. With 5 it is indices 4..10 (4,5,6,7,6,5,4), centred on 0. The
        // cast value must stay in 1..9 or an index leaves the array.
        int startingPointForCurrentLevel = 8 - ((int) fameLevel - 1);
        List<float> probabilityCurveForCurrentLevel = new List<float>();
        for (int i = MINIMUM_NPC_SKILL_VALUE; i <= MAXIMUM_NPC_SKILL_VALUE; i++) {
            int index = startingPointForCurrentLevel + i + 3;
            int value = probabilityPolynomialDistributionLevel5[index];
            probabilityCurveForCurrentLevel.Add(value);
        }

        // The position picked among the seven weights is offset by -3, so positions 0..6 become
        // greed -3..3.
        return MINIMUM_NPC_SKILL_VALUE + RandomFromDistribution.RandomChoiceFollowingDistribution(probabilityCurveForCurrentLevel);
    }

    private static bool GenerateImpatientTrait(FameLevel fameLevel, float bouncerModifier) {
        // Example: (int) fameLevel 3 with a zero bouncer modifier gives 0.15 + 2 × 0.07 = 0.29.
        // The bouncer modifier is added as is.
        return Utils.ProbabilityCheck(IMPATIENT_BASE_PROBABILITY + (((int) fameLevel - 1) * IMPATIENT_LEVEL_MODIFIER) + bouncerModifier);
    }

    private static bool GenerateCollectorTrait() {
        return Utils.CoinToss();
    }

    private static CustomerType GenerateCustomerType(float ratioOfSellableItemsInInventory) {
        // Shifts a non-zero sellable ratio by -0.20..+0.20 in steps of 0.05; for example, 0.5 plus
        // 3 × 0.05 gives 0.65. A ratio of exactly 0 gets no shift, so its buyer check stays at 0.
        if (ratioOfSellableItemsInInventory != 0) {
            float ratioVariation = .05f * Random.Range(-4, 5);
            ratioOfSellableItemsInInventory = ratioOfSellableItemsInInventory + ratioVariation;
        }

        // Buyer is tried first, and the 10% pawner roll happens only when that fails, so pawners
        // get 10% of the non-buyer share and sellers get the rest.
        if (Utils.ProbabilityCheck(Mathf.Min(ratioOfSellableItemsInInventory, MAXIMUM_BUYER_PROBABILITY))) {
            return CustomerType.BUYER;

        } else if (Utils.ProbabilityCheck(PAWNER_PROBABILITY)) {
            return CustomerType.PAWNER;
        }

        return CustomerType.SELLER;
    }

    /// <summary>
    /// Example for a seller with FinalPrice 1000, greed 2, competence 0, no collector and no
    /// encounter. Greed adds 0.2, so the range is 1050..1350, drawn at level _98. A draw of 1200
    /// then takes the -0.1 difficulty modifier and becomes 1080 before increment rounding. A buyer
    /// with the same values gets the range 650..950 and +0.1 instead.
    /// </summary>
    public static long CalculateEstimatedPrice(CustomerType customerType, DifficultyLevel difficultyLevel, long itemFinalPrice, int greed, int competence, bool collector, float activeEncounterEffectItemPriceModifier) {
        // Pawners are priced from 60% of the item's value, rounded by increment before any other
        // modifier.
        if (customerType == CustomerType.PAWNER) {
            itemFinalPrice = Utils.GetPriceRoundedByIncrement(System.Convert.ToInt64(Mathf.Round(itemFinalPrice * 0.6f)), true);
        }

        float greedPriceModifier = CalculateGreedPriceModifier(customerType, greed);
        // Min and max deviations bracket the price, and greed shifts the whole bracket. Higher
        // competence narrows it, from 0.75..1.25 at -3 to 0.98..1.02 at 3.
        long rangeMinimum = System.Convert.ToInt64(Mathf.Round(itemFinalPrice * (GetCustomerEstimatedPriceMinDeviation(competence) + greedPriceModifier)));
        long rangeMaximum = System.Convert.ToInt64(Mathf.Round(itemFinalPrice * (GetCustomerEstimatedPriceMaxDeviation(competence) + greedPriceModifier)));
        RandomFromDistribution.ConfidenceLevel_e confidenceLevel = GetConfidenceLevelFromCompetence(competence);

        long estimatedPrice = System.Convert.ToInt64(Mathf.Round(RandomFromDistribution.RandomRangeNormalDistribution(rangeMinimum, rangeMaximum, confidenceLevel)));

        float difficultyPriceModifier = CalculateDifficultyPriceModifier(customerType, difficultyLevel);
        float collectorPriceModifier = CalculateCollectorPriceModifier(collector);
        // Collector and difficulty modifiers are summed and applied once to the drawn price, and
        // the encounter modifier then compounds on that result.
        estimatedPrice = estimatedPrice + System.Convert.ToInt64(Mathf.Round(estimatedPrice * (collectorPriceModifier + difficultyPriceModifier)));

        if (activeEncounterEffectItemPriceModifier != 0f) {
            estimatedPrice += System.Convert.ToInt64(Mathf.Round(estimatedPrice * activeEncounterEffectItemPriceModifier));
        }

        return Utils.GetPriceRoundedByIncrement(estimatedPrice, true);
    }

    /// <summary>
    /// Greed raises what sellers and pawners ask and, with the sign flipped, lowers what buyers
    /// pay; greed 3 gives +0.3 or -0.3 of the item price.
    /// </summary>
    private static float CalculateGreedPriceModifier(CustomerType customerType, int greed) {
        float greedPriceModifier = greed * ESTIMATED_PRICE_GREED_MODIFIER;
        switch (customerType) {
            case CustomerType.BUYER:
                greedPriceModifier *= -1;
                break;
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                break;
            default:
				Debug.LogError("CalculateGreedPriceModifier does not know how to apply priceModifier for customerType " + customerType);
                break;
        }
        return greedPriceModifier;
    }

    /// <summary>
    /// The result depends only on customer type: -0.1 for sellers and pawners, +0.1 for buyers. An
    /// unknown type logs an error and keeps -0.1.
    /// </summary>
    private static float CalculateDifficultyPriceModifier(CustomerType customerType, DifficultyLevel difficultyLevel) {
        float priceModifier = CUSTOMER_PRICE_MODIFIER_TO_INCREASE_PLAYER_GAIN;
        switch (customerType) {
            case CustomerType.BUYER:
                priceModifier *= -1;
                break;
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                break;
            default:
				Debug.LogError("CalculateDifficultyPriceModifier does not know how to calculate priceModifier for customerType " + customerType + " and difficulty " + difficultyLevel);
                break;
        }
        return priceModifier;
    }

    private static float CalculateCollectorPriceModifier(bool collector) {
        if (!collector) {
            return 0f;
        }
        return COLLECTOR_MODIFIER;
    }

    /// <summary>
    /// Competence outside -3..3 throws NotSupportedException here and in the two tables below.
    /// </summary>
    private static float GetCustomerEstimatedPriceMinDeviation(int competence) {
        switch (competence) {
            case -3:
                return .75f;
            case -2:
                return .78f;
            case -1:
                return .81f;
            case 0:
                return .85f;
            case 1:
                return .89f;
            case 2:
                return .93f;
            case 3:
                return .98f;
            default:
                throw new System.NotSupportedException("Unknown min deviation for Customer competence " + competence);
        }
    }

    private static float GetCustomerEstimatedPriceMaxDeviation(int competence) {
        switch (competence) {
            case -3:
                return 1.25f;
            case -2:
                return 1.22f;
            case -1:
                return 1.19f;
            case 0:
                return 1.15f;
            case 1:
                return 1.11f;
            case 2:
                return 1.07f;
            case 3:
                return 1.02f;
            default:
                throw new System.NotSupportedException("Unknown max deviation for Customer competence " + competence);
        }
    }

    /// <summary>
    /// Higher competence selects a higher confidence level for the normal draw in
    /// CalculateEstimatedPrice.
    /// </summary>
    private static RandomFromDistribution.ConfidenceLevel_e GetConfidenceLevelFromCompetence(int competence) {
        switch (competence) {
            case -3:
                return RandomFromDistribution.ConfidenceLevel_e._80;
            case -2:
                return RandomFromDistribution.ConfidenceLevel_e._90;
            case -1:
                return RandomFromDistribution.ConfidenceLevel_e._95;
            case 0:
                return RandomFromDistribution.ConfidenceLevel_e._98;
            case 1:
                return RandomFromDistribution.ConfidenceLevel_e._99;
            case 2:
                return RandomFromDistribution.ConfidenceLevel_e._998;
            case 3:
                return RandomFromDistribution.ConfidenceLevel_e._999;
            default:
                throw new System.NotSupportedException("Unknown confidence level for competence " + competence);
        }
    }

    /// <summary>
    /// Starts from half of maxQueueSize and adds the rarity, luck and advertiser fractions; the
    /// encounter modifier then scales the ceiling. Overflow above maxQueueSize raises the lower
    /// bound instead. For example, maxQueueSize 10 with a ceiling of 13 gives base 4 and a draw
    /// from 4..10, while a fraction of 0.5 gives 1..5.
    /// </summary>
    public static int GenerateCustomersQueueLength(int maxQueueSize, List<InventoryItem> inventoryList, int luck, float advertiserModifier, float activeEncounterEffectQueueModifier) {
        float relativeQueueSize = BASE_QUEUE_PERCENTAGE;

        relativeQueueSize = relativeQueueSize + GetCustomerBonusByRarity(inventoryList);

        relativeQueueSize = relativeQueueSize + PlayerSkillMethods.GetCustomerBonusByLuck(luck);

        relativeQueueSize = relativeQueueSize + advertiserModifier;

        int queueBaseSize = 1;
        int queueMaxSize = Mathf.CeilToInt(maxQueueSize * relativeQueueSize);
        if (activeEncounterEffectQueueModifier != 0f) {
            queueMaxSize += Mathf.RoundToInt(queueMaxSize * activeEncounterEffectQueueModifier);
        }

        // A ceiling under 1 is raised to 1, so the queue never comes out empty.
        if (queueMaxSize < 1) {
            queueMaxSize = 1;
        } else if (queueMaxSize > maxQueueSize) {
            int excessQueue = queueMaxSize - maxQueueSize;
            queueMaxSize = maxQueueSize;
            queueBaseSize += excessQueue;
            // The base is kept at or below the clamped ceiling, so the Random.Range bounds stay
            // ordered.
            if (queueBaseSize > queueMaxSize) {
                queueBaseSize = queueMaxSize;
            }
        }

        // Integer Random.Range excludes its maximum, so the +1 makes queueMaxSize reachable.
        return Random.Range(queueBaseSize, queueMaxSize + 1);
    }

    /// <summary>
    /// Sums per-item bonuses (rare .05 up to mythic .2, nothing for common or uncommon) and returns
    /// .4 as soon as the sum reaches it; for example, three legendary items reach .45 and return
    /// .4. An empty list gives 0, and an unlisted rarity throws.
    /// </summary>
    private static float GetCustomerBonusByRarity(List<InventoryItem> inventoryList) {
        float bonus = 0;
        foreach (InventoryItem inventoryItem in inventoryList) {
            switch (inventoryItem.Item.FinalRarity) {
                case Rarity.RARE:
                    bonus = bonus + .05f;
                    break;
                case Rarity.EPIC:
                    bonus = bonus + .1f;
                    break;
                case Rarity.LEGENDARY:
                    bonus = bonus + .15f;
                    break;
                case Rarity.MYTHIC:
                    bonus = bonus + .2f;
                    break;
                case Rarity.COMMON:
                case Rarity.UNCOMMON:
                    break;
                default:
                    throw new UnityException("Customer bonus unknown for rarity " + inventoryItem.Item.FinalRarity);
            }

            if (bonus >= MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY) {
                return MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY;
            }
        }

        return bonus;
    }

    /// <summary>
    /// Encounter customers carry only their type and encounter, with no generality, traits, item or
    /// price.
    /// </summary>
    public static Customer GenerateNewEncounterCustomer(Encounter encounter) {
        return new Customer {
            Type = CustomerType.ENCOUNTER,
            Encounter = encounter
        };
    }

    /// <summary>
    /// Creates one forced seller per auction holding that auction's item, with insight 0 and
    /// isAuction true. Because the item is forced, the 0 fake modifier never reaches item
    /// generation. Zero or fewer auctions return an empty list.
    /// </summary>
    public static List<Customer> GenerateAuctionSellerCustomers(int auctionsNumber, AuctionType auctionType, FameLevel fameLevel, DifficultyLevel difficultyLevel, Shop shop, int playerCompetence, float activeEncounterEffectItemPriceModifier) {
        List<Customer> customersList = new List<Customer>();

        for (int i = 0; i < auctionsNumber; i++) {
            Item item = ItemGeneratorService.GenerateNewAuctionItem(fameLevel, auctionType);
            Customer seller = GenerateNewCustomer(fameLevel, shop, 0, true, CustomerType.SELLER);
            AssignNewItemForSellerAndPawnerCustomer(seller, fameLevel, difficultyLevel, playerCompetence, 0, true, activeEncounterEffectItemPriceModifier, 0f, item);

            customersList.Add(seller);
        }

        return customersList;
    }

    /// <summary>
    /// Rolls three buyers who all share the same InventoryItem, prices each independently, and
    /// returns the one willing to pay the most.
    /// </summary>
    public static Customer GenerateAuctionBuyerCustomer(InventoryItem inventoryItem, FameLevel fameLevel, DifficultyLevel difficultyLevel, Shop shop, float activeEncounterEffectItemPriceModifier) {
        List<Customer> customersList = new List<Customer>();

        for (int i = 0; i < NUMBER_OF_BUYER_CUSTOMERS_TO_GENERATE; i++) {
            Customer buyer = GenerateNewCustomer(fameLevel, shop, 0, true, CustomerType.BUYER);
            buyer.InventoryItem = inventoryItem;
            AssignEstimatedPriceOnCustomer(buyer, difficultyLevel, activeEncounterEffectItemPriceModifier);
            customersList.Add(buyer);
        }

        return GetBestAuctionSellCustomer(customersList);
    }

    /// <summary>
    /// The strict comparison keeps the earliest customer on ties, and an empty list returns null.
    /// </summary>
    private static Customer GetBestAuctionSellCustomer(List<Customer> customersList) {
        Customer bestAuctionCustomer = null;
        foreach (Customer customer in customersList) {
            if (bestAuctionCustomer == null || customer.EstimatedPrice > bestAuctionCustomer.EstimatedPrice) {
                bestAuctionCustomer = customer;
            }
        }
        return bestAuctionCustomer;
    }
}
