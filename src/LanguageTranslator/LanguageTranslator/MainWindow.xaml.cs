/*
 * Loads the English entries from en-us.ini into the list, then lays translations from a target
 * .ini file over them; the file is one the user picks or the one remembered in settings. Edits are
 * written back to that file in the same sector and <new> block format. The Save button's IsEnabled
 * doubles as the unsaved-changes flag. Focus in the list sets it, a save clears it, and closing
 * asks to save while it is set. The window draws its own title bar, so dragging, resizing through
 * LH and closing are handled here too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace LanguageTranslator;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
        // SourceInitialized fires once the window has a handle, and storing it in LH lets the
        // resize rectangle work.
        SourceInitialized += InitializeWindowSource;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // English must load first because LoadTargetFile only fills items already in the list, and
        // translations with no matching Item are dropped.
        LoadEnglishLanguage();
        if (File.Exists(Properties.Settings.Default.TargetPath))
        {
            TargetFileTB.Text = Properties.Settings.Default.TargetPath;
            LoadTargetFile(Properties.Settings.Default.TargetPath);
        }
    }

    private void LoadEnglishLanguage()
    {
        // The path is relative, so it is resolved against the current working directory.
        if (!File.Exists("en-us.ini"))
        {
            MessageBox.Show("en-us.ini was not found, therefore, unable to load the default language.", "File Not Found Error:", MessageBoxButton.OK, MessageBoxImage.Hand);
            return;
        }

        bool ReadDataLine      = false;
        bool ReadIndividualVar = false;
        string CurrentSector   = string.Empty;

        TranslatorListItem TLI = new TranslatorListItem();

        using (StreamReader SR = new StreamReader("en-us.ini"))
        {
            while (SR.Peek() >= 0)
            {
                string ReadLine = SR.ReadLine();

                // Any line holding "[" and "]" but not "[/" opens a sector, and every bracket is
                // stripped, e.g. "[Menu]" gives CurrentSector "Menu".
                if (ReadLine.Contains("[") && ReadLine.Contains("]") && !ReadLine.Contains("[/"))
                {
                    ReadDataLine = true;
                    CurrentSector = ReadLine.Replace("[", string.Empty).Replace("]", string.Empty);
                }
                else if (ReadLine.Contains("[/") && ReadLine.Contains("]"))
                {
                    ReadDataLine = false;
                    CurrentSector = string.Empty;
                }
                else if (ReadDataLine)
                {
                    // Lines outside a sector are skipped. Tags must match the whole line exactly.
                    if (ReadLine == "<new>")
                    {
                        ReadIndividualVar = true;
                        TLI = new TranslatorListItem();
                    }
                    else if (ReadLine == "</new>")
                    {
                        ReadIndividualVar = false;
                        // An item joins the list only at "</new>", with an empty translation and
                        // the sector it was read in. A block without a closing tag is never added.
                        TLI.TranslatedMessage = string.Empty;
                        TLI.Sector = CurrentSector;
                        TranslatorLVI.Items.Add(TLI);
                    }

                    // A tag line itself holds neither key, so it changes nothing here even though
                    // the flag is set on "<new>".
                    if (ReadIndividualVar)
                    {
                        // Contains and Replace act anywhere in the line, e.g. "Item|Save" gives
                        // "Save". Item is tested first, so a line holding both keys counts as
                        // Item.
                        if (ReadLine.Contains("Item|"))
                            TLI.Item = ReadLine.Replace("Item|", string.Empty);
                        else if (ReadLine.Contains("Message|"))
                            TLI.OriginalMessage = ReadLine.Replace("Message|", string.Empty);
                    }
                }
            }
        }
    }

    private static void InitializeWindowSource(object sender, EventArgs e)
    {
        LH.hwndSource = PresentationSource.FromVisual((Visual)sender) as System.Windows.Interop.HwndSource;
    }

    private void TopBorder_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.LeftButton == MouseButtonState.Pressed)
            DragMove();
    }

    /// <summary>
    /// PreviewMouseDown hands the mouse to the system resize before any child element handles the
    /// press.
    /// </summary>
    private void ResizeRect_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        LH.ResizeWindow();
    }

    private void ResizeRect_MouseEnter(object sender, MouseEventArgs e)
    {
        Cursor = Cursors.SizeNWSE;
    }

    private void ResizeRect_MouseLeave(object sender, MouseEventArgs e)
    {
        Cursor = Cursors.Arrow;
    }

    private void SaveBtn_Click(object sender, RoutedEventArgs e)
    {
        SaveNow();
    }

    private void SaveNow()
    {
        // With no path or a missing file the user is asked for a location. Otherwise the existing
        // file is overwritten without asking.
        if (string.IsNullOrEmpty(TargetFileTB.Text) || !File.Exists(TargetFileTB.Text))
        {
            SaveFileDialog SFD = new SaveFileDialog()
            {
                DefaultExt        = ".ini",
                Filter            = "Language File (.ini)|*.ini",
                RestoreDirectory  = true
            };

            // ShowDialog returns bool?. On cancel nothing is saved and the Save button stays
            // enabled.
            if (SFD.ShowDialog() == true)
            {
                TargetFileTB.Text = SFD.FileName;
                SaveTargetFile(SFD.FileName);
            }
        }
        else
            SaveTargetFile(TargetFileTB.Text);
    }

    private void SaveTargetFile(string FileName)
    {
        string CurrentSector = string.Empty;

        // Passing false for append truncates the file, so the whole document is rewritten in UTF-8
        // each time.
        using (StreamWriter SW = new StreamWriter(FileName, false, Encoding.UTF8))
        {
            SW.WriteLine("AuthorName:{0}", AuthorNameTB.Text);
            SW.WriteLine("AuthorEmail:{0}", AuthorEmailTB.Text);
            SW.WriteLine("TranslatedLanguage:{0}", TranslatedLangTB.Text);
            SW.WriteLine();

            foreach (TranslatorListItem Item in TranslatorLVI.Items)
            {
                // Only translated items are written, and a sector header is opened lazily for the
                // first translated item in it.
                if (!string.IsNullOrEmpty(Item.TranslatedMessage))
                {
                    if (string.IsNullOrEmpty(CurrentSector))
                    {
                        CurrentSector = Item.Sector;
                        SW.WriteLine("[{0}]", CurrentSector);
                    }
                    else
                    {
                        // The list follows en-us.ini order, so a sector's items sit together. Each
                        // change closes the previous sector and opens the next.
                        if (CurrentSector != Item.Sector)
                        {
                            SW.WriteLine("[/{0}]", CurrentSector);
                            CurrentSector = Item.Sector;
                            SW.WriteLine("[{0}]", CurrentSector);
                        }
                    }
                    SW.WriteLine("<new>");
                    SW.WriteLine("Item|{0}", Item.Item);
                    SW.WriteLine("Message|{0}", Item.TranslatedMessage);
                    SW.WriteLine("</new>");
                }
            }

            // If no item had a translation, CurrentSector is still empty and this writes "[/]".
            SW.WriteLine("[/{0}]", CurrentSector);
        }

        // Clearing the button marks the document as saved, which Window_Closing checks.
        SaveBtn.IsEnabled = false;
        SaveStatusLbl.Content = "File successfully saved…";
    }

    private void TargetFileBtn_Click(object sender, RoutedEventArgs e)
    {
        OpenFileDialog OFD = new OpenFileDialog()
        {
            DefaultExt        = ".ini",
            Filter            = "Language File (.ini)|*.ini",
            RestoreDirectory  = true
        };

        if (OFD.ShowDialog() == true)
        {
            TargetFileTB.Text = OFD.FileName;
            LoadTargetFile(OFD.FileName);
        }
    }

    private void LoadTargetFile(string FileName)
    {
        // TranslationItem holds the pair: [0] is the Item key and [1] is the translated message.
        bool ReadIndividualVar              = false;
        string[] TranslationItem            = {string.Empty, string.Empty};
        List<string[]> TranslatedMessages   = new List<string[]>();

        using (StreamReader SR = new StreamReader(FileName, Encoding.UTF8))
        {
            while (SR.Peek() >= 0)
            {
                string ReadLine = SR.ReadLine();

                // The header keys are checked on every line, and only the key text is removed from
                // the value.
                if (ReadLine.Contains("AuthorName:"))
                    AuthorNameTB.Text = ReadLine.Replace("AuthorName:", string.Empty);
                
                if (ReadLine.Contains("AuthorEmail:"))
                    AuthorEmailTB.Text = ReadLine.Replace("AuthorEmail:", string.Empty);

                if (ReadLine.Contains("TranslatedLanguage:"))
                    TranslatedLangTB.Text = ReadLine.Replace("TranslatedLanguage:", string.Empty);

                // Unlike the English loader, blocks are read whatever sector they are in, and
                // sector tags are ignored.
                if (ReadLine == "<new>")
                {
                    ReadIndividualVar = true;
                    TranslationItem = new string[2] { string.Empty, string.Empty };
                }
                else if (ReadLine == "</new>")
                {
                    ReadIndividualVar = false;
                    TranslatedMessages.Add(TranslationItem);
                }

                if (ReadIndividualVar)
                {
                    if (ReadLine.Contains("Item|"))
                        TranslationItem[0] = ReadLine.Replace("Item|", string.Empty);
                    else if (ReadLine.Contains("Message|"))
                        TranslationItem[1] = ReadLine.Replace("Message|", string.Empty);
                }
            }
        }

        // Old translations are cleared first so loading a second file leaves nothing from the
        // first.
        foreach (TranslatorListItem Item in TranslatorLVI.Items)
            Item.TranslatedMessage = string.Empty;

        // Each pair is applied to every list item with an equal key, so a later pair with the same
        // key overwrites an earlier one. Keys with no list item are ignored.
        TranslatedMessages.ForEach((ArrayItem) =>
        {
            foreach (var Item in TranslatorLVI.Items.Cast<TranslatorListItem>().Where(TLI => TLI.Item == ArrayItem[0]))
            {
                Item.TranslatedMessage = ArrayItem[1];
            }
        });
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // An enabled Save button means there are unsaved changes.
        if (SaveBtn.IsEnabled)
        {
            if (MessageBox.Show("Would you like to save before you exit?", "Unsaved Document:", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                SaveNow();
        }

        // The path is stored even when empty, and then the File.Exists check in Window_Loaded
        // skips loading on the next start.
        Properties.Settings.Default.TargetPath = TargetFileTB.Text;
        Properties.Settings.Default.Save();
    }

    private void CloseTB_MouseEnter(object sender, MouseEventArgs e)
    {
        CloseEllipse.Fill      = new SolidColorBrush(Colors.Crimson);
        CloseTB.Foreground     = new SolidColorBrush(Colors.White);
    }

    private void CloseTB_MouseLeave(object sender, MouseEventArgs e)
    {
        CloseEllipse.Fill      = new SolidColorBrush(Colors.Transparent);
        CloseTB.Foreground     = new SolidColorBrush(Colors.Black);
    }

    private void CloseTB_MouseUp(object sender, MouseButtonEventArgs e)
    {
        Close();
    }

    private void TranslatorLVI_GotFocus(object sender, RoutedEventArgs e)
    {
        // Any focus inside the list marks the document dirty, even without an edit, and resets the
        // status text.
        if (!SaveBtn.IsEnabled)
        {
            SaveBtn.IsEnabled = true;
            SaveStatusLbl.Content = "...";
        }
    }

    private void button1_Click(object sender, RoutedEventArgs e)
    {
        foreach (TranslatorListItem Item in TranslatorLVI.Items)
        {
            // The setter raises PropertyChanged, so every row shows the new text at once.
            Item.TranslatedMessage = "Yelp!";
        }
    }

    private void HowToUseLbl_MouseUp(object sender, MouseButtonEventArgs e)
    {
        MessageBox.Show(Properties.Resources.HelpMessage, "How to use:", MessageBoxButton.OK, MessageBoxImage.Asterisk);
    }
}
