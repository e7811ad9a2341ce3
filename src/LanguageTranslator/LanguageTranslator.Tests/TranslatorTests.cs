/*
 * Tests that a translator list item raises PropertyChanged once per distinct TranslatedMessage,
 * that the embedded help text mentions "Translated Message", and that the en-us.ini beside the
 * test binaries parses into bracketed sectors of <new> entries, each with an Item line then a
 * Message line, with no Item repeated across the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace LanguageTranslator.Tests;

public class TranslatorTests
{
    [Fact]
    public void TranslatedMessageNotifiesOnlyWhenItChanges()
    {
        TranslatorListItem TLI = new TranslatorListItem();
        List<string> Raised = new List<string>();
        TLI.PropertyChanged += (sender, e) => Raised.Add(e.PropertyName);

        TLI.TranslatedMessage = "Speichern";
        // Assigning the same value again must raise nothing, so exactly one name is expected.
        TLI.TranslatedMessage = "Speichern";

        Assert.Equal(new[] { "TranslatedMessage" }, Raised);
        Assert.Equal("Speichern", TLI.TranslatedMessage);
    }

    [Fact]
    public void HelpMessageIsEmbedded()
    {
        Assert.Contains("Translated Message", Properties.Resources.HelpMessage);
    }

    [Fact]
    public void DefaultLanguageFileStandsBesideTheProgram()
    {
        string CurrentSector = string.Empty;
        List<string> Entry = null;
        HashSet<string> Items = new HashSet<string>();

        foreach (string ReadLine in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "en-us.ini")))
        {
            // "[/" is tested before "[" because a closing tag also starts with "[" and would
            // otherwise become a sector name.
            if (ReadLine.StartsWith("[/"))
                CurrentSector = string.Empty;
            else if (ReadLine.StartsWith("["))
                CurrentSector = ReadLine.Trim('[', ']');
            else if (ReadLine == "<new>")
                Entry = new List<string>();
            else if (ReadLine == "</new>")
            {
                Assert.NotEqual(string.Empty, CurrentSector);
                Assert.Equal(2, Entry.Count);
                Assert.StartsWith("Item|", Entry[0]);
                Assert.StartsWith("Message|", Entry[1]);
                // HashSet.Add returns false on a repeated Item line, failing with that line as the
                // message.
                Assert.True(Items.Add(Entry[0]), Entry[0] + " is not unique");
            }
            else
                Entry.Add(ReadLine);
        }

        // Without this, a file with no entries would pass.
        Assert.NotEmpty(Items);
    }
}
