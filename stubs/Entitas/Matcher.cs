// Stand-in for Entitas (Entitas): matchers, which say by component indices which entities a group holds.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Entitas
{
    public interface IMatcher<TEntity> where TEntity : class, IEntity
    {
        int[] indices { get; }
        bool Matches(TEntity entity);
    }

    public interface ICompoundMatcher<TEntity> : IMatcher<TEntity> where TEntity : class, IEntity
    {
        int[] allOfIndices { get; }
        int[] anyOfIndices { get; }
        int[] noneOfIndices { get; }
    }

    public interface INoneOfMatcher<TEntity> : ICompoundMatcher<TEntity> where TEntity : class, IEntity
    {
    }

    public interface IAnyOfMatcher<TEntity> : INoneOfMatcher<TEntity> where TEntity : class, IEntity
    {
        INoneOfMatcher<TEntity> NoneOf(params int[] indices);
        INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers);
    }

    public interface IAllOfMatcher<TEntity> : IAnyOfMatcher<TEntity> where TEntity : class, IEntity
    {
        IAnyOfMatcher<TEntity> AnyOf(params int[] indices);
        IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers);
    }

    /// <summary>
    /// Matches entities having all of the AllOf indices, at least one of the AnyOf indices and none
    /// of the NoneOf indices. Two matchers with the same index sets are equal, so a context keeps
    /// one group for them.
    /// </summary>
    public class Matcher<TEntity> : IAllOfMatcher<TEntity> where TEntity : class, IEntity
    {
        int[] _indices;
        int[] _allOfIndices;
        int[] _anyOfIndices;
        int[] _noneOfIndices;
        int _hash;
        bool _isHashCached;
        string _toStringCache;

        public string[] componentNames { get; set; }

        Matcher()
        {
        }

        public int[] indices
        {
            get
            {
                if (_indices == null)
                {
                    _indices = distinctSorted((_allOfIndices ?? new int[0])
                        .Concat(_anyOfIndices ?? new int[0])
                        .Concat(_noneOfIndices ?? new int[0]));
                }
                return _indices;
            }
        }

        public int[] allOfIndices { get { return _allOfIndices; } }
        public int[] anyOfIndices { get { return _anyOfIndices; } }
        public int[] noneOfIndices { get { return _noneOfIndices; } }

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices)
        {
            var matcher = new Matcher<TEntity>();
            matcher._allOfIndices = distinctSorted(indices);
            return matcher;
        }

        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers)
        {
            var matcher = (Matcher<TEntity>)AllOf(mergeIndices(matchers));
            matcher.takeComponentNames(matchers);
            return matcher;
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices)
        {
            var matcher = new Matcher<TEntity>();
            matcher._anyOfIndices = distinctSorted(indices);
            return matcher;
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers)
        {
            var matcher = (Matcher<TEntity>)AnyOf(mergeIndices(matchers));
            matcher.takeComponentNames(matchers);
            return matcher;
        }

        IAnyOfMatcher<TEntity> IAllOfMatcher<TEntity>.AnyOf(params int[] indices)
        {
            _anyOfIndices = distinctSorted(indices);
            changed();
            return this;
        }

        IAnyOfMatcher<TEntity> IAllOfMatcher<TEntity>.AnyOf(params IMatcher<TEntity>[] matchers)
        {
            takeComponentNames(matchers);
            return ((IAllOfMatcher<TEntity>)this).AnyOf(mergeIndices(matchers));
        }

        public INoneOfMatcher<TEntity> NoneOf(params int[] indices)
        {
            _noneOfIndices = distinctSorted(indices);
            changed();
            return this;
        }

        public INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers)
        {
            takeComponentNames(matchers);
            return NoneOf(mergeIndices(matchers));
        }

        public bool Matches(TEntity entity)
        {
            return (_allOfIndices == null || entity.HasComponents(_allOfIndices))
                && (_anyOfIndices == null || entity.HasAnyComponent(_anyOfIndices))
                && (_noneOfIndices == null || !entity.HasAnyComponent(_noneOfIndices));
        }

        void changed()
        {
            _indices = null;
            _isHashCached = false;
            _toStringCache = null;
        }

        void takeComponentNames(IMatcher<TEntity>[] matchers)
        {
            if (componentNames != null)
            {
                return;
            }
            foreach (var matcher in matchers)
            {
                var m = matcher as Matcher<TEntity>;
                if (m != null && m.componentNames != null)
                {
                    componentNames = m.componentNames;
                    return;
                }
            }
        }

        /// <summary>
        /// This stub flattens every index of every given matcher, so AllOf(AllOf(1, 2), AllOf(3))
        /// gives AllOf(1, 2, 3), unlike Entitas, which throws a MatcherException when any given
        /// matcher has other than exactly one index.
        /// </summary>
        static int[] mergeIndices(IMatcher<TEntity>[] matchers)
        {
            return matchers.SelectMany(matcher => matcher.indices).ToArray();
        }

        static int[] distinctSorted(IEnumerable<int> indices)
        {
            return indices.Distinct().OrderBy(index => index).ToArray();
        }

        public override bool Equals(object obj)
        {
            var other = obj as Matcher<TEntity>;
            if (other == null)
            {
                return false;
            }
            return sameIndices(_allOfIndices, other._allOfIndices)
                && sameIndices(_anyOfIndices, other._anyOfIndices)
                && sameIndices(_noneOfIndices, other._noneOfIndices);
        }

        static bool sameIndices(int[] a, int[] b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            return a.SequenceEqual(b);
        }

        public override int GetHashCode()
        {
            if (!_isHashCached)
            {
                int hash = GetType().GetHashCode();
                hash = hashIndices(hash, 1, _allOfIndices);
                hash = hashIndices(hash, 2, _anyOfIndices);
                hash = hashIndices(hash, 3, _noneOfIndices);
                _hash = hash;
                _isHashCached = true;
            }
            return _hash;
        }

        static int hashIndices(int hash, int kind, int[] indices)
        {
            if (indices == null)
            {
                return hash;
            }
            hash = hash * 31 + kind;
            foreach (var index in indices)
            {
                hash = hash * 31 + index;
            }
            return hash;
        }

        public override string ToString()
        {
            if (_toStringCache == null)
            {
                var sb = new StringBuilder();
                appendPart(sb, "AllOf", _allOfIndices);
                appendPart(sb, "AnyOf", _anyOfIndices);
                appendPart(sb, "NoneOf", _noneOfIndices);
                _toStringCache = sb.ToString();
            }
            return _toStringCache;
        }

        void appendPart(StringBuilder sb, string name, int[] indices)
        {
            if (indices == null)
            {
                return;
            }
            if (sb.Length > 0)
            {
                sb.Append(".");
            }
            sb.Append(name).Append("(");
            for (int i = 0; i < indices.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }
                var index = indices[i];
                sb.Append(componentNames != null && index < componentNames.Length ? componentNames[index] : index.ToString());
            }
            sb.Append(")");
        }
    }
}
