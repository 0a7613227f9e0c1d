using ZalnoMex.Interfaces;

namespace CalriRo.Services;

/// <summary>
/// Holds the address book in memory (LocalAdressenStore).
/// </summary>
public interface ILocalAdressenStore
{
    Task Init();
    IAdressenProvider GetProvider();
}
