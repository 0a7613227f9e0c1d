/*
 * Holds the shapes used for paged queries and account balances. PageData pairs one page of items
 * with the total count, and PagedBuchungDataOptions carries the paging, filter and sort request.
 * SaldoStruct is an immutable balance built from four decimal amounts plus an account number and
 * text, and it supports addition, subtraction and value equality.
 */
using System.Collections.Generic;
using MongoDB.Bson;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Utilities.Enums;

namespace ZalnoMex.Objects
{
    public record PageData<T>(
        long TotalItems,
        IReadOnlyList<T> Items
    );

    public record PagedBuchungDataOptions(
        // ReSharper disable InconsistentNaming
        int PageSize,
        int Page,
        int? Abr = null,
        string Filter = null,
        bool? OrderAscending = null,
        SortColumn SortColumn = SortColumn.Datum
    )
    {
        /// <summary>
        /// Sets PageSize and Page to 0 and leaves the optional members at their defaults, so
        /// SortColumn is Datum.
        /// </summary>
        public PagedBuchungDataOptions() : this(0, 0) { }

        /// <summary>
        /// A null Abr prints as -1, and a null Filter or OrderAscending prints as empty text; for
        /// example PageSize 20 and Page 2 with nothing else gives "20:2:-1:::Datum".
        /// </summary>
        public override string ToString() => $"{PageSize}:{Page}:{Abr ?? -1}:{Filter}:{OrderAscending}:{SortColumn}";
    }

    public readonly struct SaldoStruct
    {
        private readonly string _kontoText;

        public SaldoStruct(long kontoNummer, string kontoText, decimal ebS, decimal ebH, decimal jvzS, decimal jvzH)
        {
            EbS = ebS;
            EbH = ebH;
            JvzS = jvzS;
            JvzH = jvzH;
            KontoNummer = kontoNummer;
            _kontoText = kontoText;
        }

        public static SaldoStruct Empty => new(0, "", 0, 0, 0, 0);

        public long KontoNummer { get; }
        /// <summary>
        /// Returns "" for a null text, including on default(SaldoStruct).
        /// </summary>
        public string KontoText => _kontoText ?? "";

        public decimal EbS { get; }
        public decimal EbH { get; }
        public decimal JvzS { get; }
        public decimal JvzH { get; }
        /// <summary>
        /// All the totals add the stored amounts as they are; for example EbS 100, EbH -40, JvzS 10
        /// and JvzH -5 give Eb 60, Jvz 5, Saldo 65, SaldoS 110 and SaldoH -45.
        /// </summary>
        public decimal Eb => EbS + EbH;
        public decimal Jvz => JvzS + JvzH;
        public decimal Saldo => Eb + Jvz;
        public decimal SaldoS => EbS + JvzS;
        public decimal SaldoH => EbH + JvzH;

        /// <summary>
        /// Takes the left account number if it is positive and the left text if it is not empty,
        /// falling back to the right side otherwise, so Empty + x carries x's account data.
        /// </summary>
        public static SaldoStruct operator +(SaldoStruct t, SaldoStruct s)
        {
            return new SaldoStruct(
                t.KontoNummer > 0 ? t.KontoNummer : s.KontoNummer,
                !string.IsNullOrEmpty(t.KontoText) ? t.KontoText : s.KontoText,
                t.EbS + s.EbS,
                t.EbH + s.EbH,
                t.JvzS + s.JvzS,
                t.JvzH + s.JvzH
            );
        }

        /// <summary>
        /// Keeps the same account fallback as addition and subtracts only the amounts.
        /// </summary>
        public static SaldoStruct operator -(SaldoStruct t, SaldoStruct s)
        {
            return new SaldoStruct(
                t.KontoNummer > 0 ? t.KontoNummer : s.KontoNummer,
                !string.IsNullOrEmpty(t.KontoText) ? t.KontoText : s.KontoText,
                t.EbS - s.EbS,
                t.EbH - s.EbH,
                t.JvzS - s.JvzS,
                t.JvzH - s.JvzH
            );
        }

        public static bool operator ==(SaldoStruct t, SaldoStruct s) => t.Equals(s);
        public static bool operator !=(SaldoStruct t, SaldoStruct s) => !t.Equals(s);

        public override bool Equals(object obj) =>
            obj is SaldoStruct s && Equals(s);

        public override int GetHashCode()
        {
            unchecked
            {
                // ReSharper disable once NonReadonlyMemberInGetHashCode
                var hashCode = EbS.GetHashCode();
                hashCode = (hashCode * 397) ^ EbH.GetHashCode();
                hashCode = (hashCode * 397) ^ JvzS.GetHashCode();
                hashCode = (hashCode * 397) ^ JvzH.GetHashCode();
                hashCode = (hashCode * 397) ^ KontoNummer.GetHashCode();
                // Uses the property rather than the field, so a null text hashes like "", which
                // matches how Equals compares KontoText.
                hashCode = (hashCode * 397) ^ KontoText.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Ignores the account number and text, and treats opening amounts that cancel as empty;
        /// for example EbS 50 and EbH -50 with zero Jvz amounts counts as empty, yet it is not
        /// equal to Empty.
        /// </summary>
        public bool IsEmpty() => JvzH == 0 && JvzS == 0 && EbS + EbH == 0;

        private bool Equals(SaldoStruct other) =>
            KontoNummer == other.KontoNummer &&
            KontoText == other.KontoText &&
            EbS == other.EbS && EbH == other.EbH &&
            JvzS == other.JvzS && JvzH == other.JvzH;
    }
}
