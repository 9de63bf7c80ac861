/*
 * Tests the Vector2d protocol buffer message: writing and parsing through each entry point,
 * hashing and text output, skipping unknown fields, presence-aware equality and errors on
 * incomplete or malformed input. Bytes.Concat joins two arrays for these tests.
 */
using System;
using System.IO;
using Google.ProtocolBuffers;
using metaio.unitycommunication;
using Xunit;

public class ProtoTests
{
    // x = 1.5 (tag 13), y = -2 (tag 21), little-endian floats.
    static readonly byte[] Wire = { 13, 0, 0, 0xC0, 0x3F, 21, 0, 0, 0, 0xC0 };

    [Fact]
    public void J18_Vector2d_writes_and_parses_the_wire_format()
    {
        Vector2d v = Vector2d.CreateBuilder().SetX(1.5f).SetY(-2f).Build();
        Assert.Equal(Wire, v.ToByteArray());
        Assert.Equal(10, v.SerializedSize);
        Assert.Equal(v, Vector2d.ParseFrom(Wire));
        Assert.Equal(v, Vector2d.ParseFrom(ByteString.CopyFrom(Wire)));
        Assert.Equal(v, Vector2d.ParseFrom(new MemoryStream(Wire)));
        // A leading 10 is the length prefix that ParseDelimitedFrom reads before the 10-byte
        // message.
        var delimited = new MemoryStream(new byte[] { 10 }.Concat(Wire));
        Assert.Equal(v, Vector2d.ParseDelimitedFrom(delimited));
        Assert.Equal(v.GetHashCode(), Vector2d.ParseFrom(Wire).GetHashCode());
        Assert.Equal("x: 1.5\ny: -2\n", v.ToString().Replace("\r", ""));
    }

    [Fact]
    public void Unknown_fields_of_every_wire_type_are_skipped()
    {
        // Fields Vector2d lacks, placed before Wire, which parsing must skip.
        byte[] unknown = { 24, 0x96, 0x01, 33, 1, 2, 3, 4, 5, 6, 7, 8, 42, 2, 9, 9, 51, 56, 1, 52, 61, 1, 2, 3, 4 };
        Assert.Equal(Vector2d.ParseFrom(Wire), Vector2d.ParseFrom(unknown.Concat(Wire)));
    }

    [Fact]
    public void Equality_counts_presence_and_a_missing_field_or_bad_tag_throws()
    {
        Vector2d.Builder onlyX = Vector2d.CreateBuilder().SetX(1.5f);
        // Setting y to 0 still makes y present, so the two differ; Build refuses a message without
        // y.
        Assert.NotEqual(onlyX.BuildPartial(), onlyX.Clone().SetY(0).Build());
        Assert.Throws<InvalidOperationException>(() => onlyX.Build());
        // x alone, a zero tag, a tag byte of 15 and a cut-off float each fail to parse.
        Assert.Throws<InvalidProtocolBufferException>(() => Vector2d.ParseFrom(new byte[] { 13, 0, 0, 0xC0, 0x3F }));
        Assert.Throws<InvalidProtocolBufferException>(() => Vector2d.ParseFrom(new byte[] { 0 }.Concat(Wire)));
        Assert.Throws<InvalidProtocolBufferException>(() => Vector2d.ParseFrom(new byte[] { 15 }.Concat(Wire)));
        Assert.Throws<InvalidProtocolBufferException>(() => Vector2d.ParseFrom(new byte[] { 13, 0, 0 }));
    }
}

static class Bytes
{
    /// <summary>
    /// Copies a, then b, into one new array of their joint length.
    /// </summary>
    public static byte[] Concat(this byte[] a, byte[] b)
    {
        var all = new byte[a.Length + b.Length];
        a.CopyTo(all, 0);
        b.CopyTo(all, a.Length);
        return all;
    }
}
