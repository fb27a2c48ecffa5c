/*
 * Models a set of weekdays as one of six shapes: every day, weekdays, weekends, none, a single
 * day, or an ordered list of days. Callers can then render or match on a named case instead of
 * inspecting raw days. The static Of factory collapses any sequence of days into a set and picks
 * the most specific shape. Each nested type gets value equality from a per-type EqualityContract,
 * which the base Equals and GetHashCode compare; OneDay and List add their day data on top.
 * ToString, Clone and Deconstruct follow the same pattern in each nested type.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Type = System.Type;

namespace Dalraro.Domain;

public abstract class DaySetDescription : IEquatable<DaySetDescription>
{
    public abstract DaySetDescription Clone();

    /// <summary>
    /// Each nested type overrides this with its own type. Two instances are equal at the base level
    /// only when they are the same concrete case, so EveryDay never equals Weekdays even though
    /// neither holds data.
    /// </summary>
    protected virtual Type EqualityContract => typeof(DaySetDescription);

    /// <summary>
    /// Private, so only the nested types, which can reach private members of the enclosing class,
    /// can derive through this parameterless constructor.
    /// </summary>
    private DaySetDescription() { }

    public static DaySetDescription Of(IEnumerable<DayOfWeek> days)
    {
        // Building a hash set drops duplicates and input order, so Friday, Monday, Monday becomes
        // the two-element set {Monday, Friday} before any comparison.
        var set = days.ToImmutableHashSet();
        // The named sets are tried before the count checks, and SetEquals ignores order.
        // Days.EveryDay's days, given in any order and with repeats, still come back as EveryDay,
        // and a one-element set equal to a named set takes the named case over OneDay.
        if (set.SetEquals(Days.EveryDay)) return new EveryDay();
        if (set.SetEquals(Days.Weekdays)) return new Weekdays();
        if (set.SetEquals(Days.Weekend)) return new Weekends();
        // Empty input yields None rather than an empty List.
        if (set.IsEmpty) return new None();
        if (set.Count == 1) return new OneDay(set.First());
        // Filtering Days.DisplayOrder by membership, instead of copying the set, puts the array in
        // DisplayOrder's sequence whatever order the caller passed. AsImmutableArray wraps the
        // fresh array without a second copy, and nothing else keeps a reference to it.
        return new List(ImmutableCollectionsMarshal.AsImmutableArray(Days.DisplayOrder.Where(set.Contains).ToArray()));
    }

    public override string ToString()
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append(nameof(DaySetDescription));
        stringBuilder.Append(" { ");
        // PrintMembers returns true only when it wrote something, and only then is the space
        // before the closing brace added. The base writes nothing, giving "DaySetDescription { }".
        if (PrintMembers(stringBuilder))
            stringBuilder.Append(' ');
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        return false;
    }

    public static bool operator !=(DaySetDescription? left, DaySetDescription? right)
    {
        return !(left == right);
    }

    public static bool operator ==(DaySetDescription? left, DaySetDescription? right)
    {
        // Two nulls are equal through ReferenceEquals. Otherwise the virtual Equals on the left
        // operand decides, so the concrete type's rules apply even when both operands are typed as
        // the base.
        return ReferenceEquals(left, right) || left is not null && left.Equals(right);
    }

    public override int GetHashCode()
    {
        // Only the concrete type feeds the hash, so every EveryDay instance shares one hash, which
        // matches equality at this level.
        return EqualityComparer<Type>.Default.GetHashCode(EqualityContract);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as DaySetDescription);
    }

    public virtual bool Equals(DaySetDescription? other)
    {
        // Compares concrete types through EqualityContract; types that carry data add their own
        // field checks after calling this.
        return (object)this == other || other is not null && EqualityContract == other.EqualityContract;
    }

    /// <summary>
    /// Copy constructor used by each nested Clone; the base has no state to copy.
    /// </summary>
    protected DaySetDescription(DaySetDescription original)
    {
    }

    public sealed class EveryDay : DaySetDescription, IEquatable<EveryDay>
    {
        protected override Type EqualityContract => typeof(EveryDay);

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(nameof(EveryDay));
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
                stringBuilder.Append(' ');
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            return base.PrintMembers(builder);
        }

        public static bool operator !=(EveryDay? left, EveryDay? right)
        {
            return !(left == right);
        }

        public static bool operator ==(EveryDay? left, EveryDay? right)
        {
            return ReferenceEquals(left, right) || left is not null && left.Equals(right);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as EveryDay);
        }

        /// <summary>
        /// Sealed, so a call through a DaySetDescription reference is routed to Equals(object) and
        /// then to the typed Equals below, keeping a single equality path.
        /// </summary>
        public sealed override bool Equals(DaySetDescription? other)
        {
            return Equals((object?)other);
        }

        public bool Equals(EveryDay? other)
        {
            // base.Equals supplies the null check and the concrete-type check; there is no data to
            // compare.
            return (object)this == other || base.Equals(other);
        }

        public override EveryDay Clone()
        {
            return new EveryDay(this);
        }

        private EveryDay(EveryDay original) : base(original)
        {
        }

        public EveryDay()
        {
        }
    }

    public sealed class Weekdays : DaySetDescription, IEquatable<Weekdays>
    {
        protected override Type EqualityContract => typeof(Weekdays);

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(nameof(Weekdays));
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
                stringBuilder.Append(' ');
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            return base.PrintMembers(builder);
        }

        public static bool operator !=(Weekdays? left, Weekdays? right)
        {
            return !(left == right);
        }

        public static bool operator ==(Weekdays? left, Weekdays? right)
        {
            return ReferenceEquals(left, right) || left is not null && left.Equals(right);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as Weekdays);
        }

        public sealed override bool Equals(DaySetDescription? other)
        {
            return Equals((object?)other);
        }

        public bool Equals(Weekdays? other)
        {
            return (object)this == other || base.Equals(other);
        }

        public override Weekdays Clone()
        {
            return new Weekdays(this);
        }

        private Weekdays(Weekdays original) : base(original)
        {
        }

        public Weekdays()
        {
        }
    }

    public sealed class Weekends : DaySetDescription, IEquatable<Weekends>
    {
        protected override Type EqualityContract => typeof(Weekends);

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(nameof(Weekends));
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
                stringBuilder.Append(' ');
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            return base.PrintMembers(builder);
        }

        public static bool operator !=(Weekends? left, Weekends? right)
        {
            return !(left == right);
        }

        public static bool operator ==(Weekends? left, Weekends? right)
        {
            return ReferenceEquals(left, right) || left is not null && left.Equals(right);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as Weekends);
        }

        public sealed override bool Equals(DaySetDescription? other)
        {
            return Equals((object?)other);
        }

        public bool Equals(Weekends? other)
        {
            return (object)this == other || base.Equals(other);
        }

        public override Weekends Clone()
        {
            return new Weekends(this);
        }

        private Weekends(Weekends original) : base(original)
        {
        }

        public Weekends()
        {
        }
    }

    public sealed class OneDay : DaySetDescription, IEquatable<OneDay>
    {
        private readonly DayOfWeek _day;

        public OneDay(DayOfWeek Day)
        {
            _day = Day;
        }

        protected override Type EqualityContract => typeof(OneDay);

        public DayOfWeek Day
        {
            get
            {
                return _day;
            }
            init
            {
                _day = value;
            }
        }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(nameof(OneDay));
            stringBuilder.Append(" { ");
            // With Day set to Monday this produces "OneDay { Day = Monday }".
            if (PrintMembers(stringBuilder))
                stringBuilder.Append(' ');
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            // A comma separates Day from earlier members only when the base reported writing some.
            if (base.PrintMembers(builder))
                builder.Append(", ");
            builder.Append("Day = ");
            builder.Append(Day.ToString());
            return true;
        }

        public static bool operator !=(OneDay? left, OneDay? right)
        {
            return !(left == right);
        }

        public static bool operator ==(OneDay? left, OneDay? right)
        {
            return ReferenceEquals(left, right) || left is not null && left.Equals(right);
        }

        public override int GetHashCode()
        {
            // Mixes the type hash with the day's hash through a fixed multiplier, so equal
            // instances always hash the same and different days usually hash apart.
            return base.GetHashCode() * -1521134295 + EqualityComparer<DayOfWeek>.Default.GetHashCode(_day);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as OneDay);
        }

        public sealed override bool Equals(DaySetDescription? other)
        {
            return Equals((object?)other);
        }

        public bool Equals(OneDay? other)
        {
            // other! is reached only after base.Equals returned true, which has already ruled out
            // null.
            return (object)this == other || base.Equals(other) && EqualityComparer<DayOfWeek>.Default.Equals(_day, other!._day);
        }

        public override OneDay Clone()
        {
            return new OneDay(this);
        }

        /// <summary>
        /// DayOfWeek is a value type, so copying the field makes the clone independent.
        /// </summary>
        private OneDay(OneDay original) : base(original)
        {
            _day = original._day;
        }

        /// <summary>
        /// Lets callers match positionally, for example d is OneDay(var day).
        /// </summary>
        public void Deconstruct(out DayOfWeek Day)
        {
            Day = this.Day;
        }
    }

    public sealed class List : DaySetDescription, IEquatable<List>
    {
        private readonly ImmutableArray<DayOfWeek> _days;

        /// <summary>
        /// The array is stored as given. Of passes one in DisplayOrder's order, but this
        /// constructor itself applies no ordering or duplicate check.
        /// </summary>
        public List(ImmutableArray<DayOfWeek> Days)
        {
            _days = Days;
        }

        protected override Type EqualityContract => typeof(List);

        public ImmutableArray<DayOfWeek> Days
        {
            get
            {
                return _days;
            }
            init
            {
                _days = value;
            }
        }

        public bool Equals(List? other)
        {
            // Unlike the other cases, this does not call base.Equals; List is sealed and
            // Equals(object) uses "as List", so the type match still holds. The days are compared
            // through Equality.Same rather than ImmutableArray's own equality, which compares the
            // underlying array references.
            return other is not null && Equality.Same(Days, other.Days);
        }

        public override int GetHashCode()
        {
            // Must agree with Equals above: lists that Equality.Same treats as equal need the same
            // hash.
            return Equality.Hash(Days);
        }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(nameof(List));
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
                stringBuilder.Append(' ');
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
                builder.Append(", ");
            builder.Append("Days = ");
            builder.Append(Days.ToString());
            return true;
        }

        public static bool operator !=(List? left, List? right)
        {
            return !(left == right);
        }

        public static bool operator ==(List? left, List? right)
        {
            return ReferenceEquals(left, right) || left is not null && left.Equals(right);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as List);
        }

        public sealed override bool Equals(DaySetDescription? other)
        {
            return Equals((object?)other);
        }

        public override List Clone()
        {
            return new List(this);
        }

        private List(List original) : base(original)
        {
            // The clone shares the original's array; ImmutableArray contents cannot change, so the
            // two cannot diverge.
            _days = original._days;
        }

        /// <summary>
        /// Enables positional patterns such as d is List(var days).
        /// </summary>
        public void Deconstruct(out ImmutableArray<DayOfWeek> Days)
        {
            Days = this.Days;
        }
    }

    public sealed class None : DaySetDescription, IEquatable<None>
    {
        protected override Type EqualityContract => typeof(None);

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(nameof(None));
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
                stringBuilder.Append(' ');
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            return base.PrintMembers(builder);
        }

        public static bool operator !=(None? left, None? right)
        {
            return !(left == right);
        }

        public static bool operator ==(None? left, None? right)
        {
            return ReferenceEquals(left, right) || left is not null && left.Equals(right);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as None);
        }

        public sealed override bool Equals(DaySetDescription? other)
        {
            return Equals((object?)other);
        }

        public bool Equals(None? other)
        {
            // As with EveryDay and the other data-free cases, only the concrete type is compared.
            return (object)this == other || base.Equals(other);
        }

        public override None Clone()
        {
            return new None(this);
        }

        private None(None original) : base(original)
        {
        }

        public None()
        {
        }
    }
}
