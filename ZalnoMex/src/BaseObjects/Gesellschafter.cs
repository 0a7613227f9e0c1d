/*
 * Keeps an ordered list of (address, share) pairs behind the IList interface, forwarding each
 * member to one private List. The copy constructors build a new list, so two instances never share
 * storage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MongoDB.Bson.Serialization.Attributes;
using NodaTime;
using PdfSharpCore.Pdf;
using Utilities;

namespace ZalnoMex.BaseObjects
{
	public sealed class Gesellschafter : IList<(Adresse Person, decimal Anteil)>
	{
		private readonly List<(Adresse Person, decimal Anteil)> _gesell;

		public Gesellschafter()
		{
			_gesell = new List<(Adresse Person, decimal Anteil)>();
		}

		/// <summary>
		/// The cast selects the enumerable overload, so this copy gets its own list and later
		/// changes to either instance stay separate.
		/// </summary>
		public Gesellschafter(Gesellschafter g) : this((IEnumerable<(Adresse Person, decimal Anteil)>)g._gesell) { }

		public Gesellschafter(IEnumerable<(Adresse Person, decimal Anteil)> g)
		{
			_gesell = new List<(Adresse Person, decimal Anteil)>();
			// Entries are copied straight into the list without going through Add, so a zero share
			// in the source is kept.
			foreach ((Adresse Person, decimal Anteil) d in g)
			{
				var (person, anteil) = d;
				_gesell.Add((person, anteil));
			}
		}


		public IEnumerator<(Adresse Person, decimal Anteil)> GetEnumerator() => _gesell.GetEnumerator();

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

		public void Add((Adresse Person, decimal Anteil) item)
		{
			// Only a share of exactly zero is rejected; negative or fractional values such as 0.5m
			// pass.
			if (item.Anteil == 0) throw new ArgumentOutOfRangeException(nameof(item), "Anteil darf nicht 0 sein");
			_gesell.Add(item);

		}

		public void Clear() => _gesell.Clear();

		/// <summary>
		/// Tuple equality compares both Person and Anteil, so the same person with a different
		/// share is not found here, in Remove or in IndexOf.
		/// </summary>
		public bool Contains((Adresse Person, decimal Anteil) item) => _gesell.Contains(item);

		public void CopyTo((Adresse Person, decimal Anteil)[] array, int arrayIndex) => _gesell.CopyTo(array, arrayIndex);

		public bool Remove((Adresse Person, decimal Anteil) item) => _gesell.Remove(item);

		public int Count => _gesell.Count;

		public bool IsReadOnly => false;

		public int IndexOf((Adresse Person, decimal Anteil) item) => _gesell.IndexOf(item);

		public void Insert(int index, (Adresse Person, decimal Anteil) item) => _gesell.Insert(index, item);

		public void RemoveAt(int index) => _gesell.RemoveAt(index);

		public (Adresse Person, decimal Anteil) this[int index]
		{
			get => _gesell[index];
			set => _gesell[index] = value;
		}
	}
}
