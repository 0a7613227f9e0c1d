/*
 * Holds exactly ten mutable records of amount, account, counter-account and text, read and written
 * by index.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZalnoMex
{
    public class UeberleitungsDaten : IReadOnlyList<UeberleitungsDaten.Data>
    {
        private readonly List<Data> _data;

        public UeberleitungsDaten()
        {
            _data = new List<Data>(new Data[10]);
        }

        public int Count => 10;

        /// <summary>
        /// Data is a struct, so this[i] returns a copy: change a field by assigning a whole Data
        /// back, and indexes outside 0 to 9 throw from the list.
        /// </summary>
        public Data this[int i]
        {
            get => _data[i];
            set => _data[i] = value;
        }

        public struct Data
        {
            public decimal Umsatz { get; set; }

            public long Konto { get; set; }

            public long GgKonto { get; set; }

            public string Text { get; set; }
        }

        public IEnumerator<Data> GetEnumerator()
        {
            return _data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
