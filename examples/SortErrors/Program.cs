using System;
using System.Collections.Generic;
using FSharp.JsonApi;
using Microsoft.FSharp.Collections;

// Builds errors of several cases, one of them twice, sorts them and keeps the distinct ones in a set.
var errors = new List<ResponseDocumentError>
{
    ResponseDocumentError.NewInvalidRelationshipType("/data/relationships/author", "comment", ListModule.OfArray(new[] { "person" })),
    ResponseDocumentError.NewInvalidNull("/data/attributes/title", true),
    ResponseDocumentError.NewInvalidNullOrMissing("/data/id"),
    ResponseDocumentError.NewInvalidNull("/data/attributes/title", true),
};
errors.Sort();

var set = new HashSet<ResponseDocumentError>(errors);
foreach (var error in errors)
    Console.WriteLine(error.ToString());
Console.WriteLine($"{set.Count} distinct of {errors.Count}");
