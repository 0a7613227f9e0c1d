namespace ZalnoMex.Interfaces;

/// <summary>
/// Entries of the client's settings table (RegistryService).
/// </summary>
public interface IRegisteryService
{
    Task<T> RegGet<T>(long ind) where T : class;
    Task<bool> RegContains(long ind);
    Task RegRemove(long ind);
}
