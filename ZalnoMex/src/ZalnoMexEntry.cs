/*
 * Holds two pieces. The first is a MongoDB member-map convention that sets one dictionary
 * representation on a member's serializer and on every nested child serializer. The second is
 * Fibu, which combines the account, master-data and booking services to derive due dates and a
 * booking's UstId, sum asset balances from bookings, drop matching BwaData entries, and delete a
 * CD folder under a client path. Most Fibu methods begin by reading Fst from the master-data
 * service and take their settings from it.
 */
using FluentValidation;
using FluentValidation.Results;
using Humanizer;
using MessagePack;
using MessagePack.Resolvers;
using ZalnoMex.BaseObjects;
using ZalnoMex.Interfaces;
using ZalnoMex.Objects;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Conventions;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Bson.Serialization.Serializers;
using NodaTime;
using NodaTime.Extensions;
using Utilities;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Interfaces;
using Utilities.Results;
using StringExtension = Utilities.Extension.StringExtension;

namespace ZalnoMex;

public class DictionaryRepresentationConvention : ConventionBase, IMemberMapConvention
{
    private readonly DictionaryRepresentation _dictionaryRepresentation;

    /// <summary>
    /// With no argument, dictionaries are stored as arrays of key/value documents rather than as
    /// BSON documents.
    /// </summary>
    public DictionaryRepresentationConvention(DictionaryRepresentation dictionaryRepresentation =
        DictionaryRepresentation.ArrayOfDocuments)
    {
        _dictionaryRepresentation = dictionaryRepresentation;
    }

    public void Apply(BsonMemberMap memberMap)
    {
        // Starts with an empty stack, so the first serializer has no visited ancestors.
        memberMap.SetSerializer(ConfigureSerializer(memberMap.GetSerializer(), Array.Empty<IBsonSerializer>()));
    }

    private IBsonSerializer ConfigureSerializer(
        IBsonSerializer serializer, IBsonSerializer[] stack)
    {
        if (serializer is IDictionaryRepresentationConfigurable dictionaryRepresentationConfigurable)
        {
            // Serializers that cannot take a dictionary representation pass through unchanged.
            serializer = dictionaryRepresentationConfigurable
                .WithDictionaryRepresentation(_dictionaryRepresentation);
        }

        // Recursion stops when there is no child serializer or the child was already visited. This
        // keeps a self-referencing serializer chain from looping forever.
        if (serializer is not IChildSerializerConfigurable childSerializerConfigurable ||
            stack.Contains(childSerializerConfigurable.ChildSerializer)) return serializer;
        var newStack = stack.Union(new[] { serializer }).ToArray();
        var childSerializer = ConfigureSerializer(childSerializerConfigurable.ChildSerializer, newStack);
        // Rebuilds the outer serializer around the reconfigured child, so a dictionary nested
        // inside a list or nullable also gets the representation.
        return childSerializerConfigurable.WithChildSerializer(childSerializer);
    }
}

public class Fibu : IFibu
{
    private readonly IKontenService _kontenService;
    private readonly IStammdatenService _stammdatenService;
    private readonly IBuchungService _buchungService;
    public Fibu(IKontenService kontenService, IStammdatenService stammdatenService, IBuchungService buchungService)
    {
        _kontenService = kontenService;
        _stammdatenService = stammdatenService;
        _buchungService = buchungService;
    }
    /// <summary>
    /// Static, so one value is shared by every Fibu instance in the process.
    /// </summary>
    public static bool BenutzerZurechtgewiesen { get; set; }

    public async Task<LocalDate> GetFaellig(LocalDate buDatum, LocalDate rechDatum, LocalDate faellig, long persKto)
    {
        // An explicitly given due date always wins. Only MinDate triggers the calculation below.
        if (faellig != Konstanten.MinDate) return faellig;
        var fDatum = rechDatum == Konstanten.MinDate ? buDatum : rechDatum;
        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
        if (Ktr.IsPers(persKto, fst.Stellen))
        {
            var konto = await _kontenService.GetKontoAdresse(persKto).ConfigureAwait(false);
            // A positive NettoTage on the account overrides Fst.Faelligkeit. For example,
            // NettoTage 0 with Faelligkeit 30 gives the invoice date plus 30 days.
            var tage = konto is { NettoTage: > 0 } ? konto.NettoTage : (await _stammdatenService.GetFst().ConfigureAwait(false)).Faelligkeit;
            fDatum = fDatum.PlusDays(tage);
        }
        else
            fDatum = fDatum.PlusDays(fst.Faelligkeit);

        return fDatum;
    }

    public async Task<string?> GetUstId(Bu bu)
    {
        if (string.IsNullOrEmpty(bu.UstId))
        {
            var pKto = bu.GgKonto.WithoutExplicitStk;
            var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
            // Prefers the counter account, minus any explicit Stk, when it is a personal account;
            // otherwise it falls back to the booking's own account.
            if (!Ktr.IsPers(pKto, fst.Stellen)) pKto = bu.Konto;
            var isPers = Ktr.IsPers(pKto, fst.Stellen);
            if (isPers && await _kontenService.GetKto(pKto).ConfigureAwait(false) != null)
                try
                {
                    // The with copies leave the caller's booking untouched; only the local bu is
                    // replaced. A missing address yields an empty UstId, and any exception keeps
                    // the original value.
                    var newBu = bu with { };
                    var newAdr = await _kontenService.GetKontoAdresse(pKto).ConfigureAwait(false);
                    newBu = newBu with { UstId = newAdr?.UstId ?? "" };
                    bu = newBu;
                }
                catch
                {
                    //ignore
                }
        }

        return bu.NormalizedUstId;
    }

    public void RemovePruefCd(ICustomPath mandpath)
    {
        if (!mandpath.Append("CD").DirExists()) return;
        var nr = "";
        var l = mandpath.Parts;
        // nr is the second-to-last path part, and stays empty for paths with one part. An empty nr
        // matches every file name in the filter below.
        if (l.Count > 1) nr = l[^2];
        var basis = mandpath.Append("CD");
        var toDelete = basis.Append("Mandant", nr).GetFiles("*", SearchOption.TopDirectoryOnly)
            .Select(f => (d: f, name: f.Parts.LastOrDefault()))
            .Where(t => t.name != null && t.name.Contains(nr) && t.name.Contains(".") && t.name != ".." &&
                        t.name != ".").Select(t => t.d);
        foreach (var td in toDelete)
        {
            td.Delete();
        }
        basis.Delete();
    }

    public async Task<Result<(decimal saldo, decimal eb, decimal afa)>> GetAnlageSalden(long ktoNr, int anlageNr)
    {
        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
        decimal saldoS = 0m, saldoH = 0m, ebS = 0m, ebH = 0m, afaS = 0m, afaH = 0m;
        var buchungen = await _buchungService.GetBuchungen().ConfigureAwait(false);
        var konten = await _kontenService.GetKonten().ConfigureAwait(false);
        var buLst = buchungen.Where(x => x.Konto == ktoNr || x.GgKonto.WithoutExplicitStk == ktoNr).ToList();
        var alleBuAnlagen = false;
        if (buLst.Count > 0)
        {
            // alleBuAnlagen becomes true when every booking shares the first booking's Anlage,
            // even if that number differs from anlageNr.
            var einzigeNr = buLst[0].Anlage;
            if (buLst.All(bu => bu.Anlage == einzigeNr)) alleBuAnlagen = true;
        }

        var buLstAnlageNr = buLst.Where(x => x.Anlage == anlageNr);
        // The booking-account range depends on fst.Ktr: 4820–4869 when it is 3, else 6200–6269.
        // The gwg account is excluded from the range below.
        var konto0 = fst.Ktr == 3 ? 4820 : 6200;
        var konto1 = fst.Ktr == 3 ? 4869 : 6269;

        var res1 = alleBuAnlagen ? buLst : buLstAnlageNr;
        var saldoLookup = new SaldoLookup(konten, buchungen);
        var gwg = fst.GetGwg();
        foreach (var bu in res1)
        {
            // Any failing CalcKtoUpdate aborts the whole method with its error.
            var ktoUpdRes =Update.CalcKtoUpdate(fst, ktoNr, bu);
            if (!ktoUpdRes.Success) return Result.Fail(ktoUpdRes.Error);
            var (betragS, betragH) = ktoUpdRes.Value;
            if (bu.Konto >= konto0 && bu.Konto <= konto1 && bu.Konto != gwg ||
                bu.GgKonto.WithoutExplicitStk >= konto0 && bu.GgKonto.WithoutExplicitStk <= konto1 && bu.GgKonto.WithoutExplicitStk != gwg)
            {
                afaS += betragS;
                afaH += betragH;
            }
        }

        var afa = afaS + afaH;
        // For the gwg account, every booking on it counts, whatever its Anlage number.
        var buLstAnlageNr2 = ktoNr == gwg ? buLst : buLst.Where(x => x.Anlage == anlageNr);
        if (!alleBuAnlagen)
        {
            foreach (var bu in buLstAnlageNr2.Where(bu =>
                         (bu.Konto < konto0 || bu.Konto > konto1 || bu.Konto == gwg) &&
                         (bu.GgKonto.WithoutExplicitStk < konto0 || bu.GgKonto.WithoutExplicitStk > konto1 || bu.GgKonto.WithoutExplicitStk == gwg)))
            {
                var ktoUpdRes = Update.CalcKtoUpdate(fst, ktoNr, bu);
                if (!ktoUpdRes.Success) return Result.Fail(ktoUpdRes.Error);
                var (betragS, betragH) = ktoUpdRes.Value;
                var k = await _kontenService.GetKto(bu.Konto).ConfigureAwait(false);
                var gegenkto = await _kontenService.GetKto(bu.GgKonto.WithoutExplicitStk).ConfigureAwait(false); 
                // Besides entering the balance, a booking is also added to eb when either side is
                // an account flagged AFA.
                if (k?.HasFlag(KtoType.AFA) == true || gegenkto?.HasFlag(KtoType.AFA) == true)
                {
                    ebS += betragS;
                    ebH += betragH;
                }

                saldoS += betragS;
                saldoH += betragH;
            }
        }
        else
        {
            var ss = saldoLookup.GetSaldoStruct(ktoNr);
            // The lookup saldo already includes afa, so afa is subtracted here and added back in
            // the result. For example, Saldo 1000 and afa −200 give saldoS 1200 and a returned
            // saldo of 1000.
            saldoS = ss.Saldo - afa;
            saldoH = 0m;
            ebS = ss.EbS;
            ebH = ss.EbH;
        }

        var eb = ebS + ebH;
        return Result.Ok((saldoS + saldoH + afa, eb, afa));
    }
    public async Task DeleteBwa(int abr, LocalDate abrAn, LocalDate abrEnde, long tempWj)
    {
        var fst = await _stammdatenService.GetFst().ConfigureAwait(false);
        // This is a read-modify-write of Fst. An entry is removed only when AbrAn, AbrNr, AbrEnde
        // and Wj all match; the rest are kept in order.
        await _stammdatenService.UpdateFst(fst with { BwaData = fst.BwaData.Where(x => x.AbrAn != abrAn || x.AbrNr != abr || x.AbrEnde != abrEnde || x.Wj != tempWj).ToValueList() }).ConfigureAwait(false);
    }

}
