using UnityEngine;

public class DatabaseManager : MonoSingleton<DatabaseManager>
{
    // Regenerates the database from the CSV files (in the editor only, see DataService)
    [SerializeField] private bool isGenerateDatabase;

    private DataService dataService;

    public DataService DataService => dataService;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        dataService = new DataService(isGenerateDatabase);
    }

    public bool GetIsGenerateDatabase()
    {
        return isGenerateDatabase;
    }
}

// The test scripts import this namespace
namespace Databases
{
}
