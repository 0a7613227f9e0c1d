using ZalnoMex.Auswertung.Builder;
using ZalnoMex.BaseObjects;
using ZalnoMex.Objects;

namespace ZalnoMex.Auswertung.Services
{
    /// <summary> Class for providing an initialized BilanzBuilder  </summary>
    public class BilanzBuilderService
    {
        readonly BilanzBuilder _bilanzBuilder;

        /// <summary>
        /// Hands out one injected builder. Every call to GetInstance re-initialises that same
        /// instance.
        /// </summary>
        public BilanzBuilderService(BilanzBuilder bilanzBuilder)
        {
            _bilanzBuilder = bilanzBuilder;
        }

        /// <summary>
        /// Initialisiert den BilanzBuilder
        /// </summary>
        /// <param name="konten">Die Konten des Mandanten</param>
        /// <param name="buchungen">Die Buchungen</param>
        /// <param name="posten">Die Kontoposten</param>
        /// <returns>Den initialisierten BilanzBuilder</returns>
        public async Task<BilanzBuilder> GetInstance(
            IReadOnlyList<Kto> konten,
            IReadOnlyList<Bu> buchungen,
            SortedDictionary<long, KontoPosten> posten)
        {
            // Initialisation finishes before the builder is returned. Concurrent calls share and
            // overwrite its state.
            await _bilanzBuilder.Initialize(konten, buchungen, posten);
            return _bilanzBuilder;
        }
    }
}
