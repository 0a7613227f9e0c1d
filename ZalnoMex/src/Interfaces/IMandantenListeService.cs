using ZalnoMex.BaseObjects.Dtos;

namespace ZalnoMex.Interfaces;

/// <summary>
/// The list of clients and their fiscal years (MandantenListeService).
/// </summary>
public interface IMandantenListeService
{
    Task<List<Mandant>> GetListe(bool suppressErrors = false);
}
