/*
 * Bundles a text, two strings, an amount and a list of Kto into a read-only value. The list is
 * held by reference, so the caller's later changes to it show here.
 */
using System.Collections.Generic;

using ZalnoMex.BaseObjects;

namespace ZalnoMex.Objects
{
    public struct KontoPosten
    {
        public KontoPosten(string text, string mf, string xml, decimal betrag, List<Kto> konten)
        {
            Text = text;
            Mf = mf;
            Xml = xml;
            Betrag = betrag;
            Konten = konten;
        }

        public string Text { get; }

        public string Mf { get; }

        public string Xml { get; }

        public decimal Betrag { get; }

        public List<Kto> Konten { get; }
    }
}
