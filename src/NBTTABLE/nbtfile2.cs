/*
 * Holds named device functions, a base object that raises change notifications and deep-copies
 * itself, a table of tuner presets, and a print engine that lays out printable objects page by
 * page under a header that repeats on every page. Callers queue IPrintable objects with
 * AddPrintObject. OnBeginPrint wraps each queued object in a PrintElement and asks it to fill that
 * element with primitives. OnPrintPage then draws the header and as many elements as fit, and
 * starts a new page when the header id changes, when RequiresNewPage says so, or when space runs
 * out. An element taller than the page is drawn one primitive at a time across pages, with
 * BigElement and BigIndex carrying the position between calls. Text tokens are replaced only at
 * draw time, so mText and mPageNum must be set before the header is drawn.
 */
using System.IO;
using be.cyladex.nbtfile.doip;
using System.Reflection;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing;
using be.cyladex.print.print;
using System.Collections;
using be.cyladex.nbtbase.classes;
using System.Resources;
using be.cyladex.resources.Resources;

namespace NBTTABLE
{
    /// <summary>
    /// A named function whose output is a FncSet; it is marked serializable so that Clone can
    /// deep-copy it through a binary round trip.
    /// </summary>
    [Serializable]
    public class TimedFnc : TTObject, ICloneable, IPrintable
    {
        /// <summary>
        /// Holds the reference exactly as passed in through the constructor or SetOutput, so the
        /// caller and this object share one FncSet.
        /// </summary>
        private FncSet mOutput;
        #region Interface IPrintable

        public int RequiredPages
        {
            get { return 1; }
        }
        #endregion

        /// <summary>
        /// Keeps the given set as is, without copying it.
        /// </summary>
        public TimedFnc(string name, FncSet output) : base(name)
        {
            this.mOutput = output;
        }

        public TimedFnc(string name)
            : base(name)
        {
            // A function without a given output gets a fresh set with level 3 and delay 60, and
            // ConvertToTTTimedFnc later reads that delay back through GetDla.
            mOutput = new FncSet();

            mOutput.SetLvl(3);
            mOutput.SetDla(60);
        }

        public FncSet GetOutput()
        {
            return mOutput;
        }

        /// <summary>
        /// Serializes the whole object graph, including mOutput, into memory and reads it back, so
        /// the copy shares no reference with the original; every object reachable from it must be
        /// serializable or Serialize throws.
        /// </summary>
        public TimedFnc Clone()
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter BinFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            MemoryStream MemStream = new MemoryStream();
            BinFormatter.Serialize(MemStream, this);
            // The stream must be rewound after writing, otherwise Deserialize starts reading at
            // the end and fails.
            MemStream.Position = 0;
            return (TimedFnc)BinFormatter.Deserialize(MemStream);
        }

        public void SetOutput(FncSet fncSet)
        {
            mOutput = fncSet;
        }
        #region Interface IPrintable
        public void Print(PrintElement element, DoipTable tabel, int key, bool Extended, int page)
        {
        }
        #endregion

        /// <summary>
        /// Builds the table form of the function: the name as a new string instance, the given
        /// number nr, two zero arguments, the delay taken from the output set, and the central unit
        /// cast to a byte; in the default unchecked context the unset value -1 becomes 255.
        /// </summary>
        internal TTTimedFnc ConvertToTTTimedFnc(DoipTable table, short nr)
        {
            TTTimedFnc f = new TTTimedFnc(String.Copy(this.Name), nr, 0, 0);
            f.mDelay = mOutput.GetDla();
            f.Centrale = (byte)mCentrale;
            f.mOutput=GConvertor.ConvertFncSet(mOutput,false,0,false,table);
            return f;
        }
    }

     /// <summary>
     /// The same pattern as TimedFnc, but a new instance gets an output set with no level or delay
     /// applied.
     /// </summary>
     [Serializable]
    public class TransFnc : TTObject, ICloneable, IPrintable
    {
        private FncSet mOutput;
        #region Interface IPrintable
        public int RequiredPages
        {
            get { return 1; }
        }
        #endregion
        public TransFnc(string name, FncSet output)
            : base(name)
        {
            this.mOutput = output;
        }

        public TransFnc(string name)
            : base(name)
        {
            // Unlike TimedFnc, no level and no delay are set on the new set.
            mOutput = new FncSet();
        }


        public FncSet GetOutput()
        {
            return mOutput;
        }

        /// <summary>
        /// A deep copy made through a binary serialization round trip, so the copy's mOutput is a
        /// separate FncSet.
        /// </summary>
        public TransFnc Clone()
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter BinFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            MemoryStream MemStream = new MemoryStream();
            BinFormatter.Serialize(MemStream, this);
            MemStream.Position = 0;
            return (TransFnc)BinFormatter.Deserialize(MemStream);
        }

        public void SetOutput(FncSet fncSet)
        {
            mOutput = fncSet;
        }

        #region Interface IPrintable
        public void Print(PrintElement element, DoipTable tabel, int key, bool Extended, int page)
        {
        }
        #endregion
        /// <summary>
        /// Uses the two-argument ConvertFncSet overload and copies neither a delay nor mCentrale
        /// into the result.
        /// </summary>
        internal TTTransFnc ConvertToTTTransFnc(DoipTable doipt, short nr)
        {
            return new TTTransFnc(String.Copy(this.Name), nr, GConvertor.ConvertFncSet(this.mOutput,doipt));
        }


    }

    /// <summary>
    /// TTColor has no Serializable attribute of its own, and that attribute is not inherited, so
    /// TTObject.Clone takes the MemberwiseClone path for it; the Color struct is copied by value.
    /// </summary>
    public class TTColor : TTObject
    {
        public Color mColor;
        public TTColor(string name,Color c):base(name)
        {
            mColor = c;
        }
    }

    [Serializable]
    [Obsolete("Vervangen door NbtObject in be.cyladex.nbtfile.doip")]
    public class TTObject : ICloneable, INotifyPropertyChanged
    {
        /// <summary>Function codes under which local.ini lines and function sets store a device.</summary>
        public enum ObjectTypes { Relay = 1, Dimmer = 2, LocalMood = 8, ASTRONOMY_CLOCK = 27, RgbDimmer = 217, TcDimmer = 220 }

        /// <summary>
        /// Public field: writing to it directly skips the PropertyChanged notification that the
        /// Name setter raises.
        /// </summary>
        public string mName;
        public string Name {
            get { return mName; }
            set {
                // Assigning the same text again raises no event, because string == compares
                // contents.
                if (mName == value)
                    return;

                mName = value;

                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The backing field of the event is kept out of serialization, so a deserialized copy
        /// starts with no subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OptionalField lets streams that lack this field still deserialize; field initializers do
        /// not run during binary deserialization, so the value is then 0, not -1.
        /// </summary>
        [OptionalField]
        public int mCentrale = -1;

        public TTObject(string name)
        {
            // Goes through the property, so OnPropertyChanged runs; no handler can be attached
            // yet, so no event is delivered.
            Name = name;
        }

        /// <summary>
        /// Returns a deep copy when the runtime type is marked serializable, and otherwise a
        /// shallow copy whose reference fields are shared with the original.
        /// </summary>
        public object Clone()
        {
            if (GetType().IsSerializable)
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter BinFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                MemoryStream MemStream = new MemoryStream();
                BinFormatter.Serialize(MemStream, this);
                MemStream.Position = 0;
                return BinFormatter.Deserialize(MemStream);
            }
            TTObject copy = (TTObject)MemberwiseClone();
            // Without this, the shallow copy would raise events to the original's listeners.
            copy.PropertyChanged = null;
            return copy;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The null check avoids a NullReferenceException when nobody has subscribed.
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Presets stored as two parallel arrays indexed by preset number: a raw frequency value and a
    /// display name. Print converts each nonzero value to MHz according to the print key.
    /// </summary>
    [Serializable]
    public class Tuner:IPrintable
    {
        /// <summary>
        /// A value of 0 marks an empty preset, and Print skips it.
        /// </summary>
        public int[] frequentie;
        protected string[] name;
        #region Interface IPrintable

        public int RequiredPages
        {
            get { return 1; }
        }
        #endregion


        /// <summary>
        /// Loads the localized default preset labels that the type-based constructor uses.
        /// </summary>
        [NonSerialized()]
        private System.Resources.ResourceManager RsmPro=new ResourceManager("be.cyladex.resources.Resources.ProsoftNames",typeof(ProsoftNames).Assembly);

        /// <summary>
        /// Keeps both arrays without copying them; Print walks name's length and indexes frequentie
        /// with the same index, so frequentie must be at least as long as name.
        /// </summary>
        public Tuner(int[] f, string[] n)
        {
            frequentie = f;
            name = n;
        }

        /// <summary>
        /// Creates 50 empty presets. Type 1 uses the radio label, type 2 the door label, and any
        /// other value the TV label; a number from 1 to 50 is appended, so preset index 0 gets the
        /// label followed by " 1".
        /// </summary>
        public Tuner(int type)
        {
            string text=RsmPro.GetString("TV_preset")+" ";
            frequentie = new int[50];
            name = new string[50];
            if(type==1)
                text=RsmPro.GetString("Radio_preset")+" ";
            else if(type==2)
                text=RsmPro.GetString("Door")+" ";

            for (int i = 0; i < name.Length; i++)
                name[i] = text + (i + 1);
        }

        public string GetName(int index)
        {
            string buf;

            // Trim removes padding around the stored name; an index outside 0..length-1 throws
            // IndexOutOfRangeException.
            buf = name[index].Trim();

            return buf;
        }

        public void SetName(int index,string n)
        {
            name[index] = n;
        }

        /// <summary>
        /// A deep copy through serialization, so the copy's arrays are separate from the
        /// original's.
        /// </summary>
        public Tuner Clone()
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter BinFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            MemoryStream MemStream = new MemoryStream();
            BinFormatter.Serialize(MemStream, this);
            MemStream.Position = 0;
            return (Tuner)BinFormatter.Deserialize(MemStream);
        }

        #region Interface IPrintable
        /// <summary>
        /// Adds one two-column line for each preset with a nonzero frequency: the MHz text at
        /// offset 10 and the name at offset 150, in print style 5. With a key other than 155 or 156
        /// the first column stays empty, but the name is still printed.
        /// </summary>
        public void Print(PrintElement element, DoipTable tabel, int key, bool Extended, int page)
        {
            string buffer;

            for (int i = 0; i < name.Length; i++)
            {
                buffer = "";

                if ((frequentie[i] != 0))
                {
                    switch (key)
                    {
                        case 156:
                            // Key 156: value / 20 - 10.7, rounded to 2 decimals; for example 2014
                            // / 20 = 100.7, minus 10.7 gives "90 Mhz".
                            buffer += Math.Round(((double)(frequentie[i]) / 20 - 10.7), 2) + " Mhz";
                            break;
                        case 155:
                            // Key 155: value / 16 - 38.875 followed by the channel label; for
                            // example 2306 / 16 = 144.125, minus 38.875 gives "105.25 Mhz (S1)".
                            buffer += Math.Round(((double)(frequentie[i]) / 16 - 38.875), 2) + " Mhz";
                            buffer += GetChannelName(frequentie[i]);
                            break;
                    }
                    element.AddText(new string[]{buffer, name[i]},new int[]{10, 150}, 5);
                }

            }
        }
        #endregion


        /// <summary>
        /// Maps a raw value to a channel label by band. Below 2306 only six exact values have a
        /// label. Above that, each band is a grid with a fixed start and a step of 112 or 128, and
        /// the label number is the grid position plus an offset. A value off the grid returns an
        /// empty string.
        /// </summary>
        protected string GetChannelName(int frequentie)
        {
            string buf = "";

            if (frequentie < 2306)
            {
                switch (frequentie)
                {
                    case 1394:
                        buf += " (E2)";
                        break;
                    case 1506:
                        buf += " (E3)";
                        break;
                    case 1618:
                        buf += " (E4)";
                        break;
                    case 1730:
                        buf += " (S01)";
                        break;
                    case 1842:
                        buf += " (S02)";
                        break;
                    case 1954:
                        buf += " (S03)";
                        break;
                    default:
                        break;
                }
            }
            else if (frequentie < 3426)
            {
                // Band 2306..3425 in steps of 112: S1 to S10.
                for (int i = 0; i < 10; i++)
                {
                    if (2306 + i * 112 == frequentie)
                    {
                        buf += (" (S" + (i + 1) + ")");
                        break;
                    }
                }
            }
            else if (frequentie < 4322)
            {
                // Band 3426..4321 in steps of 112: E5 to E12; for example 3538 = 3426 + 1 × 112
                // gives " (E6)".
                for (int i = 0; i < 8; i++)
                {
                    if (3426 + i * 112 == frequentie)
                    {
                        buf += " (E" + (i + 5) + ")";
                        break;
                    }
                }
            }
            else if (frequentie < 5474)
            {
                // Band 4322..5473 in steps of 112: S11 to S20.
                for (int i = 0; i < 10; i++)
                {
                    if (4322 + i * 112 == frequentie)
                    {
                        buf += " (S" + (i + 11) + ")";
                        break;
                    }
                }
            }
            else if (frequentie < 8162)
            {
                // Band 5474..8161 in steps of 128: S21 to S41.
                for (int i = 0; i < 21; i++)
                {
                    if (5474 + i * 128 == frequentie)
                    {
                        buf += " (S" + (i + 21) + ")";
                        break;
                    }
                }
            }
            else
            {
                // From 8162 in steps of 128: E21 to E69, up to 8162 + 48 × 128 = 14306; any higher
                // value gets no label.
                for (int i = 0; i < 49; i++)
                {
                    if (8162 + i * 128 == frequentie)
                    {
                        buf += " (E" + (i + 21) + ")";
                        break;
                    }
                }
            }
            return buf;
        }

    }
}


namespace be.cyladex.print.print
{
    /// <summary>
    /// A marker primitive with zero height that draws nothing. Drawing an element as a whole passes
    /// over it, but the oversized-element path of OnPrintPage checks for this type and ends the
    /// page there.
    /// </summary>
    internal class PrintPageBreak : IPrintPrimitive
    {
        #region Interface IPrintPrimitive
        public float CalculateHeight(PrintEngine engine, Graphics graphics)
        {
            return 0;
        }

        public void Draw(PrintEngine engine, float yPos, Graphics graphics, Rectangle elementBounds)
        {
        }
        #endregion
    }

    /// <summary>
    /// Two strings on one line sharing one font: the first at the left edge, the second placed
    /// according to mAlign. The line height is the font height.
    /// </summary>
    internal class PrintDoubleText : IPrintPrimitive
    {
        public string Text1, Text2;
        private Font mFont;
        private int mAlign;

        public PrintDoubleText(string t1,string t2, int opt,int align)
        {
            Text1 = t1;
            Text2 = t2;
            mAlign = align;

            // The same style numbers as PrintMultipleText.GetFont, except that style 6 falls to
            // the default 12-point font here.
            switch (opt) {
                case 1:
                    mFont = new Font("Arial", 8, FontStyle.Regular);
                    break;
                case 3:
                    
                    mFont = new Font("Arial", 12, FontStyle.Regular);
                    break;
                case 2:
                    mFont = new Font("Arial", 14, FontStyle.Bold | FontStyle.Underline);
                    break;
                case 4:
                    mFont = new Font("Arial", 12, FontStyle.Underline);
                    break;
                case 5:
                    mFont = new Font("Arial", 8, FontStyle.Regular);
                    break;
                default:
                    mFont = new Font("Arial", 12, FontStyle.Regular);
                    break;
            }


        }

        #region Interface IPrintPrimitive
        public float CalculateHeight(PrintEngine engine, Graphics graphics)
        {
            return mFont.GetHeight(graphics);
        }

        public void Draw(PrintEngine engine, float yPos, Graphics graphics, Rectangle elementBounds)
        {
            float x=elementBounds.Left;

            // Tokens are replaced at draw time, so "[pagenum]" shows the page currently being
            // drawn.
            string buf1 = engine.ReplaceTokens(Text1);
            string buf2 = engine.ReplaceTokens(Text2);
            graphics.DrawString(buf1, mFont, engine.PrintBrush, x, yPos, new StringFormat());

            // Align 3 right-aligns the second text and align 4 starts it at the horizontal middle
            // of the bounds; for example, Left 50 and Width 700 give x = 350 + 50 = 400. Any other
            // value computes x as half of Right minus half the text width.
            if (mAlign == 3)
                x = elementBounds.Right - graphics.MeasureString(buf2, mFont).Width;
            else if (mAlign == 4)
                x = elementBounds.Width / 2f + elementBounds.Left;
            else
                x = elementBounds.Right / 2f - graphics.MeasureString(buf2, mFont).Width / 2;

            graphics.DrawString(buf2, mFont, engine.PrintBrush, x, yPos, new StringFormat());
        }
        #endregion
    }

    /// <summary>
    /// A printable object together with the primitives its Print call adds. mHeader groups elements
    /// into page sections and selects the header text; mKey is passed back to Print and used by the
    /// page-break and header rules.
    /// </summary>
    public class PrintElement
    {
        public IPrintable printObject;
        /// <summary>
        /// Holds IPrintPrimitive instances; readers cast each item back to that interface.
        /// </summary>
        public ArrayList printPrimitives = new ArrayList();
        public int mHeader;
        public int mKey;

        public PrintElement(IPrintable pObject, int header, int key)
        {

            printObject = pObject;
            mHeader = header;
            mKey = key;
        }

        /// <summary>
        /// Calls back into printObject, so this is valid only for elements built with a real
        /// object; the engine's header elements are built with null and are never printed this way.
        /// </summary>
        public void Print(be.cyladex.nbtfile.doip.DoipTable tabel,bool ext, int page)
        {
            printObject.Print(this,tabel, mKey,ext, page);
        }

        public void AddText(string buf, int opt, int align)
        {
            AddPrimitive(new PrintPrimitiveText(buf, opt, align));
        }

        public void AddText(string buf1,string buf2, int opt, int algin)
        {
            AddPrimitive(new PrintDoubleText(buf1, buf2, opt, algin));
        }

        /// <summary>
        /// Gives every column the same style.
        /// </summary>
        public void AddText(string[] text, int[] align, int opt)
        {
            AddPrimitive(new PrintMultipleText(text, align, opt));
        }

        /// <summary>
        /// Gives each column its own style; the fonts are sized by opt's length.
        /// </summary>
        public void AddText(string[] text, int[] align, int[] opt)
        {
            AddPrimitive(new PrintMultipleText(text, align, opt));
        }

        /// <summary>Text at the left margin (align 1), as AddBlankLine writes it.</summary>
        public void AddText(string buf, int opt)
        {
            AddText(buf, opt, 1);
        }

        /// <summary>Columns in the plain data style (opt 5).</summary>
        public void AddText(string[] text, int[] align)
        {
            AddText(text, align, 5);
        }

        public void AddPageBreak()
        {
            AddPrimitive(new PrintPageBreak());
        }

        public void AddPrimitive(IPrintPrimitive primitive)
        {
            printPrimitives.Add(primitive);
        }

        /// <summary>
        /// Joins name and value with a single space into one text primitive.
        /// </summary>
        public void AddData(string dataName, string dataValue, int opt, int align)
        {
            AddText(dataName + " " + dataValue, opt, align);
        }

        /// <summary>A data line at the usual data indent (align 10).</summary>
        public void AddData(string dataName, string dataValue, int opt)
        {
            AddData(dataName, dataValue, opt, 10);
        }

        /// <summary>
        /// Places "name value" pairs on one line through PrintDoubleText.
        /// </summary>
        public void AddData(string dataName1, string dataValue1, string dataName2, string dataValue2, int opt, int align)
        {
            AddText(dataName1 + " " + dataValue1, dataName2 + " " + dataValue2, opt, align);
        }

        public void AddBlankLine()
        {
            // An empty text in style 5; OnPrintPage recognises an empty PrintPrimitiveText as the
            // last primitive and lets it be dropped at a page end.
            AddText("", 5, 1);
        }

        public void AddBlankLine(int opt)
        {
            AddText("", opt, 1);
        }

        public void AddHeader(string buf)
        {
            AddPrimitive(new PrintRecText(buf));
        }

        public void AddImage(Image img)
        {
            AddPrimitive(new PrintImage(img));
        }

        public void AddImage(Image img, int width, int height)
        {
            AddPrimitive(new PrintImage(img, width, height));
        }

        /// <summary>
        /// The sum of the primitive heights; page breaks add 0.
        /// </summary>
        public float CalculateHeight(be.cyladex.print.print.PrintEngine engine, Graphics graphics)
        {
             float h=0;

            foreach (IPrintPrimitive p in printPrimitives)
            {
                h += p.CalculateHeight(engine, graphics);
            }

            return h;
        }

        public float CalculatePrimitiveHeight(PrintEngine engine, Graphics graphics, int index)
        {
            return ((IPrintPrimitive)printPrimitives[index]).CalculateHeight(engine, graphics);
        }

        /// <summary>
        /// Each primitive is drawn at a running yPos, and all of them get the same bounds: the
        /// margin width, from the starting yPos down by the element's total height.
        /// </summary>
        public void Draw(PrintEngine engine, float yPos, Graphics graphics, Rectangle pageBounds)
        {
            float elementHeight = CalculateHeight(engine, graphics);
            Rectangle elementBounds = new Rectangle(pageBounds.Left,(int)yPos,pageBounds.Right-pageBounds.Left, (int)elementHeight);

            foreach (IPrintPrimitive p in printPrimitives)
            {
                p.Draw(engine, yPos, graphics, elementBounds);
                yPos += p.CalculateHeight(engine, graphics);
            }
        }

        /// <summary>
        /// Passes pageBounds straight through as the primitive's bounds, so alignment is computed
        /// against the whole content area rather than against element-sized bounds.
        /// </summary>
        public void DrawPrimitive(PrintEngine engine, float yPos, Graphics graphics, Rectangle pageBounds, int index)
        {
            ((IPrintPrimitive)printPrimitives[index]).Draw(engine, yPos, graphics, pageBounds);
        }
    }
    /// <summary>
    /// A PrintDocument that turns queued printable objects into pages and draws the shared Header
    /// element at the top of each page.
    /// </summary>
    public class PrintEngine : PrintDocument
    {
        public PrintElement Header;
        /// <summary>
        /// The title of the current page's section, read by the "[mText]" token in the header.
        /// </summary>
        public string mText;
        private DoipTable mTable;


        private ArrayList mPrintElements;
        public Font PrintFont = new Font("Arial", 10);
        /// <summary>
        /// mPrintIndex is the next element to place, and it persists across OnPrintPage calls.
        /// BigElement and BigIndex mark an oversized element and the next primitive of it to draw.
        /// </summary>
        private int mPrintIndex = 0;
        private int mPageNum = 0;
        private bool BigElement = false;
        private int BigIndex = 0;
        internal Brush PrintBrush = Brushes.Black;
        private PrintDialog DlgPrint;

        /// <summary>
        /// Builds the header once: the title, the principal and installer columns, the file name
        /// with a page-number token, the system or the number of central units, the date, and a
        /// "[mText]" line that is filled in for each page.
        /// </summary>
        public PrintEngine(DoipTable tabel, string filename)
        {
            Header = new PrintElement(null, 0, 0);

            Header.AddText("CYLADEX domotic systems", 2, 2);
            Header.AddBlankLine();
            Header.AddData("Principal/Site:", tabel.GlbVar.nameKl, "Installer:", tabel.GlbVar.nameIns, 1, 4);
            Header.AddData("Address:", tabel.GlbVar.adres1Kl + " " + tabel.GlbVar.adres2Kl, "Address:", tabel.GlbVar.adres1Ins + " " + tabel.GlbVar.adres2Ins, 1, 4);
            Header.AddData("Filename:", filename, "Pag.", "[pagenum]", 1, 3);

            if (tabel.Centrales.Count == 1)
            {
                // Indexed by the Type of the single central unit; a type of 7 or more throws
                // IndexOutOfRangeException, and types 2 and 4 give an empty label.
                string[] ST = {"TDS10100 PROJECT","TDS10020 COMPACT","","TDS10012 MICROS+","","TDS10300 PALAS / TDS10200 NANOS",
                                  "TDS10309 DOMUS / TDS10009 PICOS"};
                Header.AddData("System:", ST[tabel.Centrales.Values[0].Type], "", System.DateTime.Now.ToLongDateString(), 1, 3);
            }
            else
                Header.AddData("Number of central units:", tabel.Centrales.Count.ToString(), "", System.DateTime.Now.ToLongDateString(),1, 3);

            Header.AddBlankLine();
            Header.AddHeader("[mText]");
            Header.AddBlankLine();

            PageSettings ps = this.DefaultPageSettings;
            // Halves each margin of the default page settings; for example, 100 hundredths of an
            // inch become 50.
            ps.Margins = new Margins(ps.Margins.Left / 2, ps.Margins.Right / 2,
                                      ps.Margins.Top / 2, ps.Margins.Bottom / 2);

            mTable = tabel;
        }

        /// <summary>
        /// The preview dialog drives OnBeginPrint and OnPrintPage itself to render the pages, at
        /// 100% zoom in a maximized window.
        /// </summary>
        public void ShowPreview()
        {
            PrintPreviewDialog DlgPV = new PrintPreviewDialog();
            DlgPV.ShowIcon = false;
            DlgPV.Document = this;
            DlgPV.PrintPreviewControl.Zoom = 1;
            Form DlgForm = (Form)DlgPV;
            DlgForm.WindowState = FormWindowState.Maximized;
            DlgPV.ShowDialog();
        }

        /// <summary>
        /// Only the full document can be chosen. Printing starts only when the user confirms, and
        /// base.Print runs the same layout events as the preview.
        /// </summary>
        public void Print()
        {
            DlgPrint = new PrintDialog();
            DlgPrint.Document = this;
            DlgPrint.AllowCurrentPage = false;
            DlgPrint.AllowPrintToFile = true;
            DlgPrint.AllowSelection = false;
            DlgPrint.AllowSomePages = false;
            DlgPrint.UseEXDialog = true;
            DlgPrint.ShowNetwork = true;

            DialogResult result = DlgPrint.ShowDialog();
            if (result == DialogResult.OK)
            {
                PrintRange range = DlgPrint.PrinterSettings.PrintRange;
                base.Print();
            }
        }

        /// <summary>
        /// The overloads only queue a PrintObject, and queue order is page order. Nothing is laid
        /// out until printing begins. The key comes before the header here, as in the PrintObject
        /// constructors.
        /// </summary>
        public void AddPrintObject(IPrintable printObject, int key, int header)
        {
            PrintObject p = new PrintObject(printObject, key, header);
            printObjects.Add(p);
        }

        public void AddPrintObject(IPrintable printObject, int key, int header, int subPageNumber)
        {
            PrintObject p = new PrintObject(printObject, key, header, subPageNumber);
            printObjects.Add(p);
        }


        public void AddPrintObject(IPrintable printObject, int key, int header, bool extended)
        {
            PrintObject p = new PrintObject(printObject, key, header,extended);
            printObjects.Add(p);
        }

        public void AddPrintObject(IPrintable printObject, int key, int header, bool extended, int subPageNumber)
        {
            PrintObject p = new PrintObject(printObject, key, header, extended, subPageNumber);
            printObjects.Add(p);
        }

        private ArrayList printObjects = new ArrayList();

        /// <summary>
        /// Rebuilds all elements from the queue on every run, so a preview followed by a print lays
        /// out twice from scratch, with the page number and element index reset.
        /// </summary>
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            mPrintElements = new ArrayList();
            mPageNum = 0;
            mPrintIndex = 0;

            foreach (PrintObject p in printObjects)
            {
                PrintElement element = new PrintElement(p.printObject,p.mHeader,p.mKey);
                mPrintElements.Add(element);
                // Lets the object add its primitives; the element's height is known only after
                // this call.
                element.Print(mTable,p.Extended, p.SubPageNumber);
            }
        }

        /// <summary>
        /// Draws one page per call and reports through HasMorePages whether the framework should
        /// call again.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            mPageNum++;
            float headerHeight = Header.CalculateHeight(this, e.Graphics);

            // The first unplaced element fixes this page's section; the list must not be empty, or
            // this indexing throws ArgumentOutOfRangeException.
            int ph = ((PrintElement)mPrintElements[mPrintIndex]).mHeader;
            // mText has to be set before Header.Draw, because the header's "[mText]" token reads
            // it during drawing.
            mText = GetHeaderText(ph, ((PrintElement)mPrintElements[mPrintIndex]).mKey, mTable);
            Header.Draw(this, e.MarginBounds.Top, e.Graphics, e.MarginBounds);

            // Headers 211, 2 and 1 get column captions under the main header, and the content area
            // moves down by their height.
            PrintElement extraHeader = GetExtraHeader(ph);
            if (extraHeader != null)
            {
                extraHeader.Draw(this, e.MarginBounds.Top + headerHeight, e.Graphics, e.MarginBounds);
                headerHeight += extraHeader.CalculateHeight(this, e.Graphics);
            }

            Rectangle pageBounds = new Rectangle(e.MarginBounds.Left,
                                                 (int)(e.MarginBounds.Top + headerHeight),
                                                 e.MarginBounds.Width,
                                                 (int)(e.MarginBounds.Height - headerHeight));

            float yPos = pageBounds.Top;
            bool morePages = false;
            int elementsOnPage = 0;

            while (mPrintIndex < mPrintElements.Count)
            {
                // An element from another section, or one that RequiresNewPage flags, is left for
                // the next page.
                if (((PrintElement)mPrintElements[mPrintIndex]).mHeader != ph || RequiresNewPage(ph,elementsOnPage, (PrintElement)mPrintElements[mPrintIndex]))
                {
                    morePages = true;
                    break;
                }



                PrintElement element = (PrintElement)mPrintElements[mPrintIndex];
                float elementHeight = element.CalculateHeight(this, e.Graphics);

                // An element that does not fit waits for the next page if anything is already
                // drawn on this one; if it is first on the page it is split into single
                // primitives, since it would not fit on a fresh page either.
                if (yPos + elementHeight > pageBounds.Bottom)
                {
                    if (elementsOnPage != 0)
                    {
                        morePages = true;
                        break;

                    }
                    else

                        BigElement = true;
                    
                }

                if (BigElement)                              
                {
                    if (elementsOnPage > 0)
                    {
                        morePages = true;
                        break;
                    }
                    int Count = element.printPrimitives.Count;

                    // BigIndex is the real cursor, and i only bounds the number of passes, so
                    // drawing resumes at the saved primitive on each new page.
                    for (int i = BigIndex; i < Count; i++)
                    {
                        bool Verder = false;
                        // A trailing empty text line is drawn only if it fits but is consumed in
                        // either case, so a final blank line never causes an extra page.
                        if (BigIndex + 1 == Count)
                        {
                            if (element.printPrimitives[BigIndex].GetType() == typeof(PrintPrimitiveText))
                            {
                                if (((PrintPrimitiveText)element.printPrimitives[BigIndex]).Text.Equals(""))
                                {
                                    float primitiveHeight = element.CalculatePrimitiveHeight(this, e.Graphics, BigIndex);

                                    if (yPos + primitiveHeight <= pageBounds.Bottom)
                                    {
                                        element.DrawPrimitive(this, yPos, e.Graphics, pageBounds, BigIndex);

                                        yPos += primitiveHeight;
                                    }

                                    BigIndex++;
                                    Verder = true;
                                }
                            }
                        }
                        else
                        {
                            // A page-break primitive is consumed and ends the page; the next call
                            // continues with the primitive after it.
                            if (element.printPrimitives[BigIndex].GetType() == typeof(PrintPageBreak))
                            { 
                                BigIndex++;
                                morePages = true;
                                break;
                            }
                        }

                        if (!Verder)
                        {
                            float primitiveHeight =
                                element.CalculatePrimitiveHeight(this, e.Graphics, BigIndex);

                            // The primitive that does not fit stays at BigIndex and is drawn first
                            // on the next page.
                            if (yPos + primitiveHeight > pageBounds.Bottom)
                            {
                                morePages = true;
                                break;
                            }

                            element.DrawPrimitive(this,
                                                  yPos,
                                                  e.Graphics, pageBounds, BigIndex);

                            yPos += primitiveHeight;
                            BigIndex++;
                        }
                    }

                    if (morePages)
                    {
                        break;
                    }

                    // The element is finished; placement continues with the next element on this
                    // page, and the split-mode state is cleared.
                    if (mPrintIndex + 1 < mPrintElements.Count)
                        morePages = true;

                    mPrintIndex++;
                    elementsOnPage++;

                    BigElement = false;
                    BigIndex = 0;
                }
                else
                {
                    // The element fits, so it is drawn whole and yPos moves past its full height.
                    element.Draw(this, yPos, e.Graphics, pageBounds);

                    yPos += elementHeight;
                    mPrintIndex++;
                    elementsOnPage++;

                }
            }


            // Once every element is placed, no further page is requested, whatever the loop
            // decided.
            if (mPrintIndex == mPrintElements.Count)
                morePages = false;


            e.HasMorePages = morePages;
        }

        /// <summary>
        /// Never forces a break on an empty page. Under header 100 each element gets its own page.
        /// Under header 69 an element breaks when bit 1 of key &gt;&gt; 8 is set; for example, key
        /// 0x203 gives 0x203 &gt;&gt; 8 = 2, and 2 &amp; 2 is nonzero, so it breaks.
        /// </summary>
        private bool RequiresNewPage(int Header,int elementsOnPage, PrintElement element)
        {
            if (elementsOnPage == 0) return false;
            switch (Header)
            {
                case 100:
                    return true;
                case 69:
                    if ((element.mKey>>8 & 2)!=0)
                        return true;
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Maps a section header id to the page title; unknown ids give an empty title.
        /// </summary>
        private string GetHeaderText(int Header, int Key, DoipTable tabel)
        { switch (Header)
            {
                case 250:
                    return "CENTRAL UNITS";
                case 101:
                    return "ROOMS";
                case 213:
                    return "SENSOR ZONES";
                case 31:
                    return "AUDIO ZONES";
                case 1:
                    return "RELAYS";
                case 2:
                    return "DIMMERS";
                case 103:
                    return "MOTORS";
                case 207:
                    return "O - INTERFACES";
                case 211:
                    return "I - INTERFACES";
                case 100:
                    // Header 100 uses the key as the index of the input interface and the
                    // no-argument address format when there are several central units, and the
                    // ToString(false) form when there is one.
                    if (tabel.Centrales.Count > 1)
                        return "I - INTERFACES " + tabel.InputInterfaces[Key].Address.ToString();
                    else
                        return "I - INTERFACES " + tabel.InputInterfaces[Key].Address.ToString(false);
                case 8:
                    return "LOCAL MOODS";
                case 9:
                    return "TIMED LOCAL MOODS";
                case 118:
                    return "STEP FUNCTIONS";
                case 5:
                    return "TIMER FUNCTIONS";
                case 6:
                    return "MOTOR FUNCTIONS";
                case 7:
                    return "FAN FUNCTIONS";
                case 11:
                    return "TRANSPARENT FUNCTIONS";
                case 10:
                    return "GENERAL MOODS";
                case 54:
                    return "MESSAGES & ALARMS";
                case 60:
                    return "CONDITIONS";
                case 3:
                    return "PROCES FUNCTIONS";
                case 23:
                    return "CALCULATIONS";
                case 4:
                    return "IF-THEN-ELSE FUNCTIONS";
                case 15:
                    return "FLAGS";
                case 67:
                    return "OPTIONS";
                case 69:
                    if (tabel.Centrales.Count == 1)
                        return "CLOCK FUNCTIONS";

                    // Header 69 names the central unit from the low byte of the key; for example,
                    // key 0x203 gives unit 3.
                    return "CLOCK FUNCTIONS (Central unit " +
                            CentralUnit.GetCentralUnitName(Key&0xFF)+ ")";

                case 202:
                    return "CARDS & TAGS";
            }
            return "";
        }

        /// <summary>
        /// Builds a new caption element on each call. The captions use style 4 (12-point
        /// underlined), then a blank line in style 6 (4-point) as a small gap. Align 1 is the left
        /// edge, 5 three quarters across, and 3 right-aligned.
        /// </summary>
        private PrintElement GetExtraHeader(int Header)
        {
            PrintElement element=new PrintElement(null,0,0);
            switch (Header)
            {
                case 211:
                    element.AddText(new string[]{"Name:"},
                                    new int[]{1},4);
                    element.AddBlankLine(6);
                    return element;
                case 2:
                    element.AddText(new string[] { "Name:", "Minimum:","Power:"},
                                    new int[] { 1, 5,3}, 4);
                    element.AddBlankLine(6);
                    return element;
                case 1:
                    element.AddText(new string[] { "Name:", "Power:" },
                                    new int[] { 1,3 }, 4);
                    element.AddBlankLine(6);
                    return element;
            }
            return null;
        }

        /// <summary>
        /// A null input gives an empty string. Replacing with a null mText removes the token
        /// instead of throwing.
        /// </summary>
        public string ReplaceTokens(string buf)
        {
            if (buf == null)
                return ("");

            buf = buf.Replace("[pagenum]", mPageNum.ToString());
            buf = buf.Replace("[mText]", mText);

            return buf;
        }

        private void InitializeComponent()
        {
            this.DlgPrint = new System.Windows.Forms.PrintDialog();
            // 
            // DlgPrint
            // 
            this.DlgPrint.AllowSelection = true;
            this.DlgPrint.AllowSomePages = true;
            this.DlgPrint.UseEXDialog = true;

        }

    }


    /// <summary>
    /// An image inside a 100 × 100 box whose height counts toward the layout.
    /// </summary>
    internal class PrintImage : IPrintPrimitive
    {
        private Image mImage;
        private int mWidth = 100, mHeight = 100;

        public PrintImage(Image img)
        {
            // A non-square image is resampled so that its longer side is 100 and the aspect ratio
            // is kept; for example, 200 × 100 gives mHeight = round(100 × 100 / 200) = 50, so a
            // 100 × 50 bitmap. A square image is kept as is and drawn at 100 × 100.
            if (img.Width != img.Height)
            {
                if (img.Width > img.Height)
                    mHeight = (int)Math.Round((double)mWidth * img.Height / (double)img.Width, 0);
                else
                    mWidth = (int)Math.Round((double)mHeight * img.Width / (double)img.Height, 0);

                mImage = new Bitmap(img, mWidth, mHeight);
            }
            else
                mImage = img;
        }

        /// <summary>
        /// Keeps the image unscaled and the given size; DrawImage stretches it into that box when
        /// drawing.
        /// </summary>
        public PrintImage(Image img, int width, int height)
        {
            mImage = img;
            mWidth = width;
            mHeight = height;
        }

        #region Interface IPrintPrimitive
        public float CalculateHeight(PrintEngine engine, Graphics graphics)
        {
            return mHeight;
        }

        public void Draw(PrintEngine engine, float yPos, Graphics graphics, Rectangle elementBounds)
        {
            float x=elementBounds.Left;
            // Always starts at the left edge of the bounds, at the size stored earlier.
            graphics.DrawImage(mImage, new RectangleF(x, yPos, mWidth, mHeight));
        }
        #endregion
    }

    /// <summary>
    /// One line of columns, each with its own font; the line height is that of the tallest font.
    /// </summary>
    public class PrintMultipleText : IPrintPrimitive
    {
        private string[] texts;
        private int[] aligns;
        private Font[] mFont;

        public PrintMultipleText(string[] text, int[] align, int opt)
        {
            texts = text;
            aligns = align;
            // One font per text, all from the same style.
            mFont = new Font[text.Length];
            for (int i = 0; i < mFont.Length; i++)
                mFont[i] = GetFont(opt);
        }

        public PrintMultipleText(string[] t, int[] a, int[] opt)
        {
            texts = t;
            aligns = a;
            // The fonts are sized by opt; Draw indexes mFont by text position, so opt must be at
            // least as long as the texts.
            mFont = new Font[opt.Length];
            for (int i = 0; i < mFont.Length; i++)
                mFont[i] = GetFont(opt[i]);
        }

        /// <summary>
        /// Style 1 or 5 is 8-point, 2 is 14-point bold underlined, 3 is 12-point, 4 is 12-point
        /// underlined, 6 is 4-point, and any other value is 12-point.
        /// </summary>
        private Font GetFont(int opt)
        {
            Font myFont;
            switch (opt)
            {
                case 1:
                    myFont = new Font("Arial", 8, FontStyle.Regular);
                    break;
                case 3:

                    myFont = new Font("Arial", 12, FontStyle.Regular);
                    break;
                case 2:
                    myFont = new Font("Arial", 14, FontStyle.Bold | FontStyle.Underline);
                    break;
                case 4:
                    myFont = new Font("Arial", 12, FontStyle.Underline);
                    break;
                case 5:
                    myFont = new Font("Arial", 8, FontStyle.Regular);
                    break;
                case 6:
                    myFont = new Font("Arial", 4, FontStyle.Regular);
                    break;
                default:
                    myFont = new Font("Arial", 12, FontStyle.Regular);
                    break;
            }
            return myFont;
        }

        #region Interface IPrintPrimitive
        public float CalculateHeight(PrintEngine engine, Graphics graphics)
        {
            float heigth = 0;
            // Each column's font height is compared, and the largest is kept.
            for (int i = 0; i < mFont.Length; i++)
                if (mFont[i].GetHeight(graphics) > heigth)
                    heigth = mFont[i].GetHeight(graphics);
            return heigth;
        }

        public void Draw(PrintEngine engine, float yPos, Graphics graphics, Rectangle elementBounds)
        {
            float elementHeight = CalculateHeight(engine, graphics);

            float x;

            for (int i = 0; i < texts.Length; i++)
            {
                string buf = engine.ReplaceTokens(texts[i]);

                // Codes 1 to 9 and 11 are anchors: the left edge, the centre, the right edge, and
                // fractions of the width. Any other value is a pixel offset from the left edge;
                // for example, 10 gives Left + 10 and 150 gives Left + 150.
                switch (aligns[i])
                {
                    case 1:
                        x = elementBounds.Left;
                        break;
                    case 3:
                        x = elementBounds.Right - graphics.MeasureString(buf, mFont[i]).Width;
                        break;
                    case 2:
                        x = (elementBounds.Width / 2f) - graphics.MeasureString(buf, mFont[i]).Width / 2 + elementBounds.Left;
                        break;
                    case 4:
                        x = elementBounds.Width / 2f + elementBounds.Left;
                        break;
                    case 5:
                        x = (elementBounds.Width * 3 / 4f) + elementBounds.Left;
                        break;
                    case 6:
                        x = (elementBounds.Width * 2f / 3) + elementBounds.Left;
                        break;
                    case 7:
                        x = (elementBounds.Width / 4f) + elementBounds.Left;
                        break;
                    case 8:
                        x = (elementBounds.Width / 3f) + elementBounds.Left;
                        break;
                    case 9:
                        x = (elementBounds.Width * 4 / 5f) + elementBounds.Left;
                        break;
                    case 11:
                        x = (elementBounds.Width * 3 / 5f) + elementBounds.Left;
                        break;
                    default:
                        x = elementBounds.Left + aligns[i];
                        break;
                }
                // Moves a column with a smaller font down by the difference from the tallest font;
                // the shift is added to yPos itself, so it carries over to later columns, and with
                // equal fonts it is zero.
                yPos += elementHeight - mFont[i].GetHeight(graphics);
                graphics.DrawString(buf, mFont[i], engine.PrintBrush, x, yPos, new StringFormat());
            }
        }
        #endregion
    }
    /// <summary>
    /// A queued print request that stores its arguments until OnBeginPrint builds the PrintElement
    /// from them.
    /// </summary>
    public class PrintObject
    {
        public IPrintable printObject;
        public int mKey;
        public int mHeader;
        public bool Extended = false;
        /// <summary>
        /// Passed as the page argument of IPrintable.Print; it is 1 unless a constructor is given a
        /// value.
        /// </summary>
        public int SubPageNumber
        {
            get; private set;
        }

        public PrintObject(IPrintable p, int key, int header)
        {
            mKey = key;
            printObject = p;
            mHeader = header;
            SubPageNumber = 1;
        }

        public PrintObject(IPrintable p, int key, int header, int subPageNumber)
        {
            mKey = key;
            printObject = p;
            mHeader = header;
            SubPageNumber = subPageNumber;
        }

        public PrintObject(IPrintable p, int key, int header, bool ex)
        {
            mKey = key;
            printObject = p;
            mHeader = header;
            Extended = ex;
            SubPageNumber = 1;
        }

        public PrintObject(IPrintable p, int key, int header, bool ex, int subPageNumber)
        {
            mKey = key;
            printObject = p;
            mHeader = header;
            Extended = ex;
            SubPageNumber = subPageNumber;
        }
    }
}
