/*
 * Models five kinds of rejection of a response document as an F# union. An abstract base holds an
 * integer tag, and each case is a nested subclass that holds its own fields. Every constructor is
 * internal, so code outside the assembly creates cases through the static New* factories.
 * Equality, hashing and ordering are structural: the base checks tags first and only then calls
 * the case's abstract field hooks. ToString prints the value in F#'s structured "%+A" form.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace FSharp.JsonApi
{
    /// <summary>
    /// With the CompilationMapping sum-type flag, F# code sees this class as a union, and
    /// RequireQualifiedAccess means its cases must be written with the type name in front.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    [RequireQualifiedAccess]
    public abstract class ResponseDocumentError : IEquatable<ResponseDocumentError>, IStructuralEquatable, IComparable<ResponseDocumentError>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Case discriminator, set once by each subclass constructor. It runs from 0 to 4 in the
        /// order of the factories, and the Is* properties, comparison, equality and hashing all
        /// read it.
        /// </summary>
        internal readonly int _tag;

        internal ResponseDocumentError(int tag)
        {
            _tag = tag;
        }

        /// <summary>
        /// The index in each UnionCase attribute matches the tag that the subclass passes to the
        /// base constructor. Keep them aligned when adding or reordering cases, because ordering
        /// between cases follows the tag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static ResponseDocumentError NewInvalidNull(string jsonPointer, bool overridden) =>
            new InvalidNull(jsonPointer, overridden);

        /// <summary>
        /// Each Is* property tests the tag, not the runtime type, so it agrees with what the
        /// matching constructor passed to the base.
        /// </summary>
        public bool IsInvalidNull => Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static ResponseDocumentError NewInvalidNullOrMissing(string jsonPointer) =>
            new InvalidNullOrMissing(jsonPointer);

        public bool IsInvalidNullOrMissing => Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static ResponseDocumentError NewFieldWriteOnly(string jsonPointer, bool overridden) =>
            new FieldWriteOnly(jsonPointer, overridden);

        public bool IsFieldWriteOnly => Tag == 2;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static ResponseDocumentError NewUnexpectedRelationshipType(string pointer, string actual, FSharpList<string> expected) =>
            new UnexpectedRelationshipType(pointer, actual, expected);

        public bool IsUnexpectedRelationshipType => Tag == 3;

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static ResponseDocumentError NewInvalidRelationshipType(string jsonPointer, string invalidType, FSharpList<string> allowedTypes) =>
            new InvalidRelationshipType(jsonPointer, invalidType, allowedTypes);

        public bool IsInvalidRelationshipType => Tag == 4;

        public int Tag => _tag;

        /// <summary>
        /// Formatting goes through F#'s printf machinery with "%+A", so the output shows the case
        /// name and its field values instead of the CLR type name.
        /// </summary>
        public override string ToString() =>
            ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ResponseDocumentError, string>>(
                new PrintfFormat<FSharpFunc<ResponseDocumentError, string>, Unit, string, string, ResponseDocumentError>("%+A")).Invoke(this);

        /// <summary>
        /// Uses F#'s generic comparer, so the list fields in the last two cases are compared
        /// element by element.
        /// </summary>
        public int CompareTo(ResponseDocumentError obj) =>
            CompareTo(obj, LanguagePrimitives.GenericComparer);

        /// <summary>
        /// The direct cast throws InvalidCastException for an object that is not a
        /// ResponseDocumentError. A null argument casts to null and returns 1 in the overload
        /// below.
        /// </summary>
        public int CompareTo(object obj) =>
            CompareTo((ResponseDocumentError)obj);

        /// <summary>
        /// Orders by case first, then by fields. InvalidNull (tag 0) against FieldWriteOnly (tag 2)
        /// gives 0 - 2 = -2 without looking at fields, so the result can be any sign-carrying
        /// integer, not only -1 or 1.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            var other = (ResponseDocumentError)obj;
            // A null argument sorts below this value.
            if (other == null)
                return 1;
            if (_tag != other._tag)
                return _tag - other._tag;
            // The tags are equal here, so the subclass's cast in CompareFields succeeds.
            return CompareFields(other, comp);
        }

        /// <summary>
        /// Mixes the tag in after the fields. InvalidNull and FieldWriteOnly with the same pointer
        /// and flag get the same field hash, so their final hashes differ by exactly 2.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) =>
            Combine(HashFields(comp), _tag);

        public sealed override int GetHashCode() =>
            GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Returns false for null or for any object that is not a ResponseDocumentError. The field
        /// hooks compare strings with string.Equals whatever comp is, and use comp only for the
        /// list fields.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            var other = obj as ResponseDocumentError;
            return other != null && _tag == other._tag && FieldsEqual(other, comp);
        }

        /// <summary>
        /// The tag check runs first, so FieldsEqual only ever receives a value of its own subclass.
        /// </summary>
        public bool Equals(ResponseDocumentError obj) =>
            obj != null && _tag == obj._tag && FieldsEqual(obj, LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Both overrides are sealed, so every case inherits the same tag-then-fields equality and
        /// hashing.
        /// </summary>
        public sealed override bool Equals(object obj) =>
            obj is ResponseDocumentError other && Equals(other);

        /// <summary>
        /// Each case implements these hooks. Callers ensure that other has the same tag, so the
        /// implementations cast it to their own type without checking.
        /// </summary>
        internal abstract int CompareFields(ResponseDocumentError other, IComparer comp);

        internal abstract bool FieldsEqual(ResponseDocumentError other, IEqualityComparer comp);

        internal abstract int HashFields(IEqualityComparer comp);

        /// <summary>
        /// Folds value into the running hash by adding a fixed offset, the value, hash shifted left
        /// 6 and hash shifted right 2. For example, Combine(0, 5) is -1640531527 + 5.
        /// </summary>
        private static int Combine(int hash, int value) =>
            -1640531527 + value + ((hash << 6) + (hash >> 2));

        /// <summary>
        /// A null field adds 0, and comp is not called for it.
        /// </summary>
        private static int Hash(object value, IEqualityComparer comp) =>
            value == null ? 0 : comp.GetHashCode(value);

        /// <summary>
        /// Tag 0 case, holding a pointer string and a boolean flag.
        /// </summary>
        [Serializable]
        public class InvalidNull : ResponseDocumentError
        {
            internal readonly string _jsonPointer;
            internal readonly bool _overridden;

            internal InvalidNull(string jsonPointer, bool overridden) : base(0)
            {
                _jsonPointer = jsonPointer;
                _overridden = overridden;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public string jsonPointer => _jsonPointer;

            [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
            public bool overridden => _overridden;

            internal override int CompareFields(ResponseDocumentError other, IComparer comp)
            {
                var o = (InvalidNull)other;
                // Ordinal comparison uses character codes with no culture rules, and a null
                // pointer sorts before any non-null one.
                int result = string.CompareOrdinal(_jsonPointer, o._jsonPointer);
                if (result != 0)
                    return result;
                // bool.CompareTo puts false before true, and the flag only decides between equal
                // pointers.
                return _overridden.CompareTo(o._overridden);
            }

            internal override bool FieldsEqual(ResponseDocumentError other, IEqualityComparer comp)
            {
                var o = (InvalidNull)other;
                return string.Equals(_jsonPointer, o._jsonPointer) && _overridden == o._overridden;
            }

            /// <summary>
            /// Fields are folded in reverse declaration order, flag first as 1 or 0, then the
            /// pointer. Changing that order changes every hash value.
            /// </summary>
            internal override int HashFields(IEqualityComparer comp)
            {
                int hash = 0;
                hash = Combine(hash, _overridden ? 1 : 0);
                hash = Combine(hash, Hash(_jsonPointer, comp));
                return hash;
            }
        }

        /// <summary>
        /// Tag 1 case, holding a single pointer string and no flag.
        /// </summary>
        [Serializable]
        public class InvalidNullOrMissing : ResponseDocumentError
        {
            internal readonly string _jsonPointer;

            internal InvalidNullOrMissing(string jsonPointer) : base(1)
            {
                _jsonPointer = jsonPointer;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public string jsonPointer => _jsonPointer;

            internal override int CompareFields(ResponseDocumentError other, IComparer comp)
            {
                var o = (InvalidNullOrMissing)other;
                return string.CompareOrdinal(_jsonPointer, o._jsonPointer);
            }

            internal override bool FieldsEqual(ResponseDocumentError other, IEqualityComparer comp)
            {
                var o = (InvalidNullOrMissing)other;
                return string.Equals(_jsonPointer, o._jsonPointer);
            }

            /// <summary>
            /// With one field, the hash is Combine(0, pointer hash): the offset plus the pointer's
            /// hash.
            /// </summary>
            internal override int HashFields(IEqualityComparer comp) =>
                Combine(0, Hash(_jsonPointer, comp));
        }

        /// <summary>
        /// Tag 2 case. It has the same fields and the same compare, equality and hash rules as
        /// InvalidNull, and only its tag sets it apart.
        /// </summary>
        [Serializable]
        public class FieldWriteOnly : ResponseDocumentError
        {
            internal readonly string _jsonPointer;
            internal readonly bool _overridden;

            internal FieldWriteOnly(string jsonPointer, bool overridden) : base(2)
            {
                _jsonPointer = jsonPointer;
                _overridden = overridden;
            }

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public string jsonPointer => _jsonPointer;

            [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
            public bool overridden => _overridden;

            internal override int CompareFields(ResponseDocumentError other, IComparer comp)
            {
                var o = (FieldWriteOnly)other;
                int result = string.CompareOrdinal(_jsonPointer, o._jsonPointer);
                if (result != 0)
                    return result;
                return _overridden.CompareTo(o._overridden);
            }

            internal override bool FieldsEqual(ResponseDocumentError other, IEqualityComparer comp)
            {
                var o = (FieldWriteOnly)other;
                return string.Equals(_jsonPointer, o._jsonPointer) && _overridden == o._overridden;
            }

            internal override int HashFields(IEqualityComparer comp)
            {
                int hash = 0;
                hash = Combine(hash, _overridden ? 1 : 0);
                hash = Combine(hash, Hash(_jsonPointer, comp));
                return hash;
            }
        }

        /// <summary>
        /// Tag 3 case, holding a pointer string, an actual string and an F# list of expected
        /// strings.
        /// </summary>
        [Serializable]
        public class UnexpectedRelationshipType : ResponseDocumentError
        {
            internal readonly string _pointer;
            internal readonly string _actual;
            internal readonly FSharpList<string> _expected;

            internal UnexpectedRelationshipType(string pointer, string actual, FSharpList<string> expected) : base(3)
            {
                _pointer = pointer;
                _actual = actual;
                _expected = expected;
            }

            [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
            public string pointer => _pointer;

            [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
            public string actual => _actual;

            [CompilationMapping(SourceConstructFlags.Field, 3, 2)]
            public FSharpList<string> expected => _expected;

            internal override int CompareFields(ResponseDocumentError other, IComparer comp)
            {
                var o = (UnexpectedRelationshipType)other;
                int result = string.CompareOrdinal(_pointer, o._pointer);
                if (result != 0)
                    return result;
                result = string.CompareOrdinal(_actual, o._actual);
                if (result != 0)
                    return result;
                // The lists go through comp. With the generic comparer this is F#'s structural
                // list ordering, checked element by element.
                return comp.Compare(_expected, o._expected);
            }

            internal override bool FieldsEqual(ResponseDocumentError other, IEqualityComparer comp)
            {
                var o = (UnexpectedRelationshipType)other;
                return string.Equals(_pointer, o._pointer)
                    && string.Equals(_actual, o._actual)
                    && comp.Equals(_expected, o._expected);
            }

            /// <summary>
            /// Also in reverse field order: list, then actual, then pointer. A null list or string
            /// adds 0.
            /// </summary>
            internal override int HashFields(IEqualityComparer comp)
            {
                int hash = 0;
                hash = Combine(hash, Hash(_expected, comp));
                hash = Combine(hash, Hash(_actual, comp));
                hash = Combine(hash, Hash(_pointer, comp));
                return hash;
            }
        }

        /// <summary>
        /// Tag 4 case, with the same three-field shape as UnexpectedRelationshipType and matching
        /// compare, equality and hash logic under different field names.
        /// </summary>
        [Serializable]
        public class InvalidRelationshipType : ResponseDocumentError
        {
            internal readonly string _jsonPointer;
            internal readonly string _invalidType;
            internal readonly FSharpList<string> _allowedTypes;

            internal InvalidRelationshipType(string jsonPointer, string invalidType, FSharpList<string> allowedTypes) : base(4)
            {
                _jsonPointer = jsonPointer;
                _invalidType = invalidType;
                _allowedTypes = allowedTypes;
            }

            [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
            public string jsonPointer => _jsonPointer;

            [CompilationMapping(SourceConstructFlags.Field, 4, 1)]
            public string invalidType => _invalidType;

            [CompilationMapping(SourceConstructFlags.Field, 4, 2)]
            public FSharpList<string> allowedTypes => _allowedTypes;

            internal override int CompareFields(ResponseDocumentError other, IComparer comp)
            {
                var o = (InvalidRelationshipType)other;
                int result = string.CompareOrdinal(_jsonPointer, o._jsonPointer);
                if (result != 0)
                    return result;
                result = string.CompareOrdinal(_invalidType, o._invalidType);
                if (result != 0)
                    return result;
                // When both strings match, the list comparison alone decides the result, and equal
                // lists give 0.
                return comp.Compare(_allowedTypes, o._allowedTypes);
            }

            internal override bool FieldsEqual(ResponseDocumentError other, IEqualityComparer comp)
            {
                var o = (InvalidRelationshipType)other;
                return string.Equals(_jsonPointer, o._jsonPointer)
                    && string.Equals(_invalidType, o._invalidType)
                    && comp.Equals(_allowedTypes, o._allowedTypes);
            }

            internal override int HashFields(IEqualityComparer comp)
            {
                int hash = 0;
                hash = Combine(hash, Hash(_allowedTypes, comp));
                hash = Combine(hash, Hash(_invalidType, comp));
                hash = Combine(hash, Hash(_jsonPointer, comp));
                return hash;
            }
        }
    }
}
