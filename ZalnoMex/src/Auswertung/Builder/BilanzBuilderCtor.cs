/*
 * Constructs a BilanzBuilder by storing the injected data and services, then loading a map from
 * string keys to BilanzBuilderXmlEntry objects from the cache. On a cache miss it builds the map
 * from the XBRL metadata and posten keys, runs it through PropagateSumsToRoot and stores it as
 * indented JSON. A static constructor calls three KtoFlHelper map getters once, before the type is
 * first used.
 */
using System.Collections.Immutable;
using ZalnoMex.Auswertung.Static;
using ZalnoMex.BaseObjects;
using Newtonsoft.Json;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Extension.Extensions;

namespace ZalnoMex.Auswertung.Builder;

public partial class BilanzBuilder
{ 
    public BilanzBuilder(IEnumerable<BilanzPosten> allPosten, StrSpMo<long> fmk, List<Kto> konten, RetVor retVor,
        PGmVV pGmVv, Fibu fibu, IKontenService kontenService, IBilCategories cat, IHjService hjService, GuvSummen guv,
        MoeSummen moe, IStopCache cache)
    {
        _allPosten = allPosten;
        _fmk = fmk;
        _konten = konten;
        _retVor = retVor;
        _pGmVv = pGmVv;
        _fibu = fibu;
        _kontenService = kontenService;
        _cat = cat;
        _hjService = hjService;
        _guv = guv;
        _moe = moe;
        _cache = cache;
        // A cache hit skips the rebuild, so the stored map is used as is; JSON that deserializes
        // to null yields an empty map.
        var json = cache.GetOrNull("bilanz-builder-map");
        if (json is not null)
        {
            _map = JsonConvert.DeserializeObject<Dictionary<string, BilanzBuilderXmlEntry>>(json) ?? new();
        }
        else
        {
            _map = new Dictionary<string, BilanzBuilderXmlEntry>();
            var keys = FibuStaticHelper.GetPostenKeys();
            var xbrls = FibuStaticHelper.GetXbrlMetaData();
            foreach (var entry in xbrls)
            {
                var obj = new BilanzBuilderXmlEntry();
                // Lookup uses the trimmed entry while Add keys on the untrimmed one; unmatched
                // entries get no Offset here, and a repeated entry makes Add throw.
                if (keys.TryGetValue(entry.Trim(), out var val2)) obj.Offset = val2.Roff();
                _map.Add(entry, obj);
            }

            _map = PropagateSumsToRoot(_map);
            _cache.Upsert("bilanz-builder-map", JsonConvert.SerializeObject(_map, Formatting.Indented), 60 * 60 * 24);
        }
    }

    static BilanzBuilder()
    {
        _ = KtoFlHelper.GetAktivPassivMap();
        _ = KtoFlHelper.GetAufwandErtragMap();
        _ = KtoFlHelper.GetGuvKostMap();
    }
}
