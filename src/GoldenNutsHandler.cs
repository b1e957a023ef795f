/// <summary>
/// Tracks a saved count of golden nuts and turns it into unlocked rewards and the text describing
/// them. Awake loads the count from PlayerPrefs and AddGoldenNut increments and saves it; both then
/// call ProcessGoldenNuts, which recomputes every reward from scratch, so the getters reflect the
/// count only after one of them has run.
/// </summary>
[System.Serializable]
public class GoldenNutsHandler : UnityEngine.MonoBehaviour
{
    private int numberOfGoldenNuts;
    private int charactersUnlocked;
    private int nutsMultiplier;
    private float powerUpsMultiplier;
    private int powerUpsLikelihoodMultiplier;

    public virtual void Awake()
    {
        // PlayerPrefs.GetInt returns 0 when the key has never been saved, so a first run starts
        // with no nuts.
        numberOfGoldenNuts = UnityEngine.PlayerPrefs.GetInt("golden_nuts");
        ProcessGoldenNuts();
    }

    public virtual void AddGoldenNut()
    {
        ++numberOfGoldenNuts;
        UnityEngine.PlayerPrefs.SetInt("golden_nuts", numberOfGoldenNuts);
        ProcessGoldenNuts();
    }

    public virtual int GetNumberOfGoldenNuts() => numberOfGoldenNuts;

    public virtual int GetNumberOfCharactersUnlocked() => charactersUnlocked;

    public virtual int GetNutsMultiplier() => nutsMultiplier;

    public virtual float GetPowerUpsMultiplier() => powerUpsMultiplier;

    public virtual int GetPowerUpsLikelihoodMultiplier() => powerUpsLikelihoodMultiplier;

    public virtual void ProcessGoldenNuts()
    {
        // Starting from base values on each call makes the result depend only on the count, so
        // repeated calls never stack rewards.
        charactersUnlocked = 1;
        nutsMultiplier = 1;
        powerUpsMultiplier = 1.0F;
        powerUpsLikelihoodMultiplier = 1;

        if (numberOfGoldenNuts >= 4)
            charactersUnlocked = 2;

        if (numberOfGoldenNuts >= 8)
            nutsMultiplier = 2;

        if (numberOfGoldenNuts >= 12)
            powerUpsMultiplier = 1.25F;

        if (numberOfGoldenNuts >= 16)
            powerUpsLikelihoodMultiplier = 3;

        // Later thresholds overwrite earlier ones: 21 nuts gives two characters, a nuts multiplier
        // of 3, a power-ups multiplier of 1.25 and a likelihood multiplier of 3.
        if (numberOfGoldenNuts >= 20)
            nutsMultiplier = 3;

        if (numberOfGoldenNuts >= 24)
            powerUpsMultiplier = 1.5F;
    }

    public virtual string CreateString(bool isList)
    {
        var returnString = string.Empty;

        // Exact-match checks name the reward just reached, so this suits a call right after
        // AddGoldenNut; 9 nuts gives the generic collected message.
        if (!isList)
            if (numberOfGoldenNuts == 4)
                returnString = "New Character\nUnlocked!";
            else if (numberOfGoldenNuts == 8)
                returnString = "All Nuts\nWorth Double!";
            else if (numberOfGoldenNuts == 12)
                returnString = "Power-ups Last\n25% Longer!";
            else if (numberOfGoldenNuts == 16)
                returnString = "Power-up Nuts\nMore Likely!";
            else if (numberOfGoldenNuts == 20)
                returnString = "All Nuts\nWorth Triple!";
            else if (numberOfGoldenNuts == 24)
                returnString = "Power-ups Last\n50% Longer!";
            else
                returnString = "Golden Nut\nCollected!";
        else
        {
            if (numberOfGoldenNuts < 4)
                returnString = "\n\nFind the rare Golden Nuts\nto unlock more extras!\n\nWhen you do, those extras\nwill be listed here\n\n";
            else
            {
                returnString = "Extras unlocked\nwith Golden Nuts:\n********************\n";

                if (numberOfGoldenNuts >= 4)
                    returnString = returnString + "New character!\n";

                // Upper bounds drop a line once a stronger version replaces it: at 20 nuts double
                // gives way to triple, and at 24 the 25% line gives way to 50%.
                if (numberOfGoldenNuts >= 8 && numberOfGoldenNuts < 20)
                    returnString = returnString + "All nuts worth double!\n";

                if (numberOfGoldenNuts >= 12 && numberOfGoldenNuts < 24)
                    returnString = returnString + "Power-ups last 25% longer!\n";

                if (numberOfGoldenNuts >= 16)
                    returnString = returnString + "Power-up nuts more likely!\n";

                if (numberOfGoldenNuts >= 20)
                    returnString = returnString + "All nuts worth triple!\n";

                if (numberOfGoldenNuts >= 24)
                    returnString = returnString + "Power-ups last 50% longer!\n";
            }

            // No hint is added from 24 on, when every threshold is reached; below 4 the hint
            // follows the intro text.
            if (numberOfGoldenNuts < 24)
            {
                var nextTotal = default(int);
                // Next multiple of four above the count: 9 gives ceil(2.25) * 4 = 12, three more;
                // 8 is already a multiple, so 4 is added, giving 12 and four more.
                nextTotal = UnityEngine.Mathf.CeilToInt(numberOfGoldenNuts / 4.0F) * 4;

                if (nextTotal == numberOfGoldenNuts)
                    nextTotal = nextTotal + 4;

                var numberOfGoldenNutsUntilNextExtra = nextTotal - numberOfGoldenNuts;

                // A distance of 1, as with 11 nuts, selects the singular wording.
                if (numberOfGoldenNutsUntilNextExtra == 1)
                    returnString = returnString + ("\n********************\nNext extra unlocked\nwith " +
                                                   numberOfGoldenNutsUntilNextExtra + " more Golden Nut");
                else
                    returnString = returnString + ("\n********************\nNext extra unlocked\nwith " +
                                                   numberOfGoldenNutsUntilNextExtra + " more Golden Nuts");
            }
        }

        return returnString;
    }
}
