/*
 * Tests FileScriptParser's SaveConfig and LoadConfig, where 0 means success. xUnit creates a fresh
 * instance for each test, so each test gets its own new temporary directory, which Dispose deletes
 * with its contents.
 */
using System;
using System.IO;
using System.Reflection;
using IxbeZo;
using Xunit;

public class FileScriptParserTests : IDisposable
{
    readonly string m_strDir = Path.Combine(Path.GetTempPath(), "pfd-" + Guid.NewGuid().ToString("N"));

    public FileScriptParserTests()
    {
        Directory.CreateDirectory(m_strDir);
    }

    public void Dispose()
    {
        Directory.Delete(m_strDir, true);
    }

    [Fact]
    public void SavedConfigOpensWithEveryFieldEqual()
    {
        FileScriptParser saved = new FileScriptParser();
        FieldInfo[] fields = typeof(FileScriptParser).GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            Type t = fields[i].FieldType;
            // Gives each field a distinct value by type and index: a byte at index 0 gets 1, a
            // ushort at index 2 gets 60002, a float at index 3 gets 1.1, and any other type gets a
            // string such as 0x05 at index 5.
            object value = t == typeof(byte) ? (object)(byte)(i + 1)
                : t == typeof(ushort) ? (object)(ushort)(60000 + i)
                : t == typeof(float) ? (object)(i / 3.0f + 0.1f)
                : (object)string.Format("0x{0:X2}", i);
            fields[i].SetValue(saved, value);
        }
        string strPath = Path.Combine(m_strDir, "cfg.pfd");

        Assert.Equal(0, saved.SaveConfig(strPath));
        FileScriptParser opened = new FileScriptParser();
        Assert.Equal(0, opened.LoadConfig(strPath));

        // Pins the public field count, so adding or removing a field fails here until this number
        // is updated.
        Assert.Equal(120, fields.Length);
        foreach (FieldInfo fi in fields)
            Assert.Equal(fi.GetValue(saved), fi.GetValue(opened));
    }

    [Fact]
    public void MissingFileIsRefused()
    {
        Assert.NotEqual(0, new FileScriptParser().LoadConfig(Path.Combine(m_strDir, "none.pfd")));
    }

    [Theory]
    [InlineData("m_fRS=abc")]            // value that does not parse
    [InlineData("m_byNoSuchField=1")]    // not a field
    [InlineData("m_byPolePairs")]        // not name=value
    public void BadLineIsRefused(string strLine)
    {
        string strPath = Path.Combine(m_strDir, "bad.pfd");
        // The first line is valid, so the refusal is caused by the second line.
        File.WriteAllText(strPath, "m_byPolePairs=4\r\n" + strLine + "\r\n");

        Assert.NotEqual(0, new FileScriptParser().LoadConfig(strPath));
    }

    [Fact]
    public void UnwritablePathIsRefused()
    {
        Assert.NotEqual(0, new FileScriptParser().SaveConfig(Path.Combine(m_strDir, "no-dir", "cfg.pfd")));
    }
}
