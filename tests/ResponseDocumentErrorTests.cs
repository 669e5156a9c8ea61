/*
 * Checks through xUnit facts how the ResponseDocumentError union behaves when used from C#: how
 * its factories, tags and case subclasses line up, then its structural equality and hashing, its
 * ordering, and its text form. Each fact builds its own values, with the List helper turning C#
 * string arrays into F# lists, so the facts share no state and need no set order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;

namespace FSharp.JsonApi.Tests
{
    public class ResponseDocumentErrorTests
    {
        /// <summary>
        /// Wraps ListModule.OfArray so list fields can be written inline; List() with no items
        /// gives the empty F# list, which the ordering fact relies on.
        /// </summary>
        private static FSharpList<string> List(params string[] items) => ListModule.OfArray(items);

        [Fact]
        public void EachFactoryGivesItsCaseWithItsFields()
        {
            // The array follows the case order, so each index is also the expected Tag:
            // InvalidNull is 0, and so on up to InvalidRelationshipType at 4.
            var errors = new[]
            {
                ResponseDocumentError.NewInvalidNull("/a", true),
                ResponseDocumentError.NewInvalidNullOrMissing("/b"),
                ResponseDocumentError.NewFieldWriteOnly("/c", true),
                ResponseDocumentError.NewUnexpectedRelationshipType("/d", "people", List("person")),
                ResponseDocumentError.NewInvalidRelationshipType("/e", "comment", List("article", "person")),
            };
            for (int tag = 0; tag < errors.Length; tag++)
            {
                var e = errors[tag];
                Assert.Equal(tag, e.Tag);
                // Exactly one Is property must be true, the one whose position equals the tag; for
                // tag 2 the expected row is false, false, true, false, false.
                Assert.Equal(
                    Enumerable.Range(0, 5).Select(i => i == tag),
                    new[] { e.IsInvalidNull, e.IsInvalidNullOrMissing, e.IsFieldWriteOnly, e.IsUnexpectedRelationshipType, e.IsInvalidRelationshipType });
            }

            // Assert.IsType checks the runtime case subclass and returns it typed, which exposes
            // the field properties; their names differ by case, such as pointer on
            // UnexpectedRelationshipType.
            var invalidNull = Assert.IsType<ResponseDocumentError.InvalidNull>(errors[0]);
            Assert.Equal(("/a", true), (invalidNull.jsonPointer, invalidNull.overridden));
            Assert.Equal("/b", Assert.IsType<ResponseDocumentError.InvalidNullOrMissing>(errors[1]).jsonPointer);
            var writeOnly = Assert.IsType<ResponseDocumentError.FieldWriteOnly>(errors[2]);
            Assert.Equal(("/c", true), (writeOnly.jsonPointer, writeOnly.overridden));
            var unexpected = Assert.IsType<ResponseDocumentError.UnexpectedRelationshipType>(errors[3]);
            Assert.Equal(("/d", "people", List("person")), (unexpected.pointer, unexpected.actual, unexpected.expected));
            var invalidType = Assert.IsType<ResponseDocumentError.InvalidRelationshipType>(errors[4]);
            Assert.Equal(("/e", "comment", List("article", "person")), (invalidType.jsonPointer, invalidType.invalidType, invalidType.allowedTypes));
        }

        [Fact]
        public void EqualFieldsAreEqualAndHashAlike()
        {
            // Two lists built apart, with the same items.
            var a = ResponseDocumentError.NewUnexpectedRelationshipType("/d", "people", List("person", "team"));
            var b = ResponseDocumentError.NewUnexpectedRelationshipType("/d", "people", List("person", "team"));

            // Equality must hold through the typed, object and comparer overloads alike, so list
            // fields are compared item by item and not by reference.
            Assert.True(a.Equals(b));
            Assert.True(a.Equals((object)b));
            Assert.True(a.Equals(b, LanguagePrimitives.GenericEqualityComparer));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.Equal(a.GetHashCode(LanguagePrimitives.GenericEqualityComparer), b.GetHashCode(LanguagePrimitives.GenericEqualityComparer));
            // The set keeps a single entry only if hashing and equality agree.
            Assert.Single(new HashSet<ResponseDocumentError> { a, b });
        }

        [Fact]
        public void DifferentFieldsCasesAndTypesAreNotEqual()
        {
            var error = ResponseDocumentError.NewInvalidNull("/a", true);
            // Each entry differs from error in one respect: the flag, the pointer, the case with
            // matching fields, the case shape, a non-union object, or null.
            var others = new object[]
            {
                ResponseDocumentError.NewInvalidNull("/a", false),
                ResponseDocumentError.NewInvalidNull("/b", true),
                ResponseDocumentError.NewFieldWriteOnly("/a", true),
                ResponseDocumentError.NewInvalidNullOrMissing("/a"),
                "/a",
                null,
            };
            foreach (var other in others)
            {
                Assert.False(error.Equals(other));
                Assert.False(error.Equals(other, LanguagePrimitives.GenericEqualityComparer));
                // The as cast yields null for the string, so the typed overload also receives null
                // there.
                Assert.False(error.Equals(other as ResponseDocumentError));
            }

            var withList = ResponseDocumentError.NewInvalidRelationshipType("/e", "comment", List("person"));
            Assert.NotEqual(withList, ResponseDocumentError.NewInvalidRelationshipType("/e", "comment", List("article")));
        }

        [Fact]
        public void MixedErrorsSortByCaseThenFieldByField()
        {
            // Entries are written in ascending order, by case tag and then field by field. Null
            // sorts before any string, "/Z" before "/b" because uppercase letters have lower
            // ordinal codes, false before true, and lists compare item by item with the empty list
            // lowest, so [a, b] precedes [b].
            var sorted = new[]
            {
                ResponseDocumentError.NewInvalidNull(null, true),
                ResponseDocumentError.NewInvalidNull("/Z", true),
                ResponseDocumentError.NewInvalidNull("/b", false),
                ResponseDocumentError.NewInvalidNull("/b", true),
                ResponseDocumentError.NewInvalidNullOrMissing("/a"),
                ResponseDocumentError.NewFieldWriteOnly("/a", false),
                ResponseDocumentError.NewFieldWriteOnly("/a", true),
                ResponseDocumentError.NewUnexpectedRelationshipType("/a", "x", List("a", "b")),
                ResponseDocumentError.NewUnexpectedRelationshipType("/a", "x", List("b")),
                ResponseDocumentError.NewUnexpectedRelationshipType("/a", "y", List()),
                ResponseDocumentError.NewInvalidRelationshipType(null, "z", List("z")),
                ResponseDocumentError.NewInvalidRelationshipType("/a", "x", List()),
                ResponseDocumentError.NewInvalidRelationshipType("/a", "x", List("a")),
            };
            // Sorting the reversed copy must bring back the written order, and the loop then
            // requires each neighbour to be strictly greater, so no two entries compare equal.
            var list = sorted.Reverse().ToList();
            list.Sort();
            Assert.Equal(sorted, list);
            for (int i = 1; i < sorted.Length; i++)
                Assert.True(sorted[i].CompareTo((object)sorted[i - 1]) > 0);
        }

        [Fact]
        public void CompareToNullIsOneAndToAnotherTypeThrows()
        {
            var error = ResponseDocumentError.NewInvalidNullOrMissing("/a");
            // An error compares greater than null through both overloads, while a non-error
            // argument throws InvalidCastException instead of returning a value.
            Assert.Equal(1, error.CompareTo(null));
            Assert.Equal(1, error.CompareTo((object)null));
            Assert.Throws<InvalidCastException>(() => error.CompareTo("/a"));
            Assert.Throws<InvalidCastException>(() => error.CompareTo("/a", LanguagePrimitives.GenericComparer));
        }

        [Fact]
        public void ToStringShowsTheCaseAndItsFields()
        {
            // The expected text is the case name followed by its fields as a tuple, with quoted
            // strings and a bracketed list; a single null field prints as a bare null without
            // parentheses.
            Assert.Equal(
                "InvalidRelationshipType (\"/data/relationships/author\", \"comment\", [\"person\"])",
                ResponseDocumentError.NewInvalidRelationshipType("/data/relationships/author", "comment", List("person")).ToString());
            Assert.Equal("InvalidNullOrMissing null", ResponseDocumentError.NewInvalidNullOrMissing(null).ToString());
        }
    }
}
