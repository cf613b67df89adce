namespace LawOfficeUICommon.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.IO;

    /// <summary>
    /// Possui diversas funções e métodos auxiliares que são utilizados diversas vezes no projeto.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// Field order and types must match the Win32 ICONINFO layout filled by GetIconInfo.
        /// </summary>
        public struct ICONINFO
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            /// <summary>
            /// GetIconInfo hands back new bitmap handles that the caller must delete.
            /// </summary>
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        /// <summary>
        /// ExpRegular para validar campos monetários de acordo com a configuração regional do Windows
        /// </summary>
        private static String regExMoney = "^\\$?(\\d{1,3}\\.?(\\d{3}\\.?)*\\d{3}(,\\d{0,4})?|\\d{1,4}(,\\d{2,4})?)$";

        private static String regExMoneyPositiveNegative = "^\\$?(-)?(\\d{1,3}\\.?(\\d{3}\\.?)*\\d{3}(,\\d{0,4})?|\\d{1,4}(,\\d{2,4})?)(-)?$";

        /// <summary>
        /// Chooses the money patterns from the current culture's currency decimal separator, once
        /// per process. These override the field initializers.
        /// </summary>
        static Util()
        {
            // Comma-decimal culture: '.' is an optional thousands separator and ',' marks
            // decimals. "1.234,56" and "12,50" match. "12,5" does not, because up to four integer
            // digits need two to four decimals.
            if (Application.CurrentCulture.NumberFormat.CurrencyDecimalSeparator == ",")
            {
                Util.regExMoney = "^\\$?(\\d{1,3}\\.?(\\d{3}\\.?)*\\d{3}(,\\d{0,4})?|\\d{1,4}(,\\d{2,4})?)$";
                Util.regExMoneyPositiveNegative = "^\\$?(-)?(\\d{1,3}\\.?(\\d{3}\\.?)*\\d{3}(,\\d{0,4})?|\\d{1,4}(,\\d{2,4})?)(-)?$";
            }
            else
            {
                // Dot-decimal culture: the same shapes with ',' for thousands and '.' for
                // decimals, e.g. "1,234.56".
                Util.regExMoney = "^\\$?(\\d{1,3},?(\\d{3},?)*\\d{3}(\\.\\d{0,4})?|\\d{1,4}(\\.\\d{2,4})?)$";
                Util.regExMoneyPositiveNegative = "^\\$?(-)?(\\d{1,3},?(\\d{3},?)*\\d{3}(\\.\\d{0,4})?|\\d{1,4}(\\.\\d{2,4})?)(-)?$";
            }
        }

        /// <summary>
        /// Converte um object, se esse for numérico, para um inteiro.
        /// </summary>
        /// <param name="value">object que será convertido.</param>
        /// <param name="result">Resultado apenas se for possível converter objectValue para um inteiro.</param>
        /// <returns>Retorna verdadeiro se a conversão for efetuado e falso caso contrário.</returns>
        public static Boolean ConvertObjectToInt(object value, out Int32 result)
        {
            // On failure result is Int32.MinValue, not 0.
            result = Int32.MinValue;
            if (value == null) return false;
            // Only unsigned digit strings pass, so negatives and signed text always return false.
            Regex numberCheck = new Regex("^\\d+$");
            try
            {
                if (numberCheck.Match(value.ToString()).Success)
                {
                    // More than ten digits, e.g. "9999999999", overflows. The catch turns that
                    // into false with result left at MinValue.
                    result = Int32.Parse(value.ToString());
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Converte uma string, se esse for numérico, para um inteiro.
        /// </summary>
        /// <param name="value">String que será convertida.</param>
        /// <param name="result">Resultado apenas se for possível converter para um inteiro.</param>
        /// <returns>Retorna verdadeiro se a conversão for efetuado e falso caso contrário.</returns>
        public static Boolean ConvertStringToInt(String value, out Int32 result)
        {
            // A null value makes Match throw, and the catch turns that into false.
            result = Int32.MinValue;
            Regex numberCheck = new Regex("^\\d+$");
            try
            {
                if (numberCheck.Match(value).Success)
                {
                    // Values above Int32.MaxValue overflow and return false.
                    result = Int32.Parse(value);
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Converte uma string, se esse for numérico, para um inteiro.
        /// </summary>
        /// <param name="value">String que será convertida.</param>
        /// <param name="result">Resultado apenas se for possível converter para um Long.</param>
        /// <returns>Retorna verdadeiro se a conversão for efetuado e falso caso contrário.</returns>
        public static Boolean ConvertStringToLong(String value, out Int64 result)
        {
            result = Int64.MinValue;
            Regex numberCheck = new Regex("^\\d+$");
            try
            {
                if (numberCheck.Match(value).Success)
                {
                    // Over 19 digits overflows Int64 and returns false with result at
                    // Int64.MinValue.
                    result = Int64.Parse(value);
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Converte uma string, se ela for numérica positiva (ela pode ser um decimal), para um decimal.
        /// </summary>
        /// <param name="value">String que será convertida</param>
        /// <param name="result">Resultado apenas se for possível converter value para um decimal</param>
        /// <returns>Retorna verdadeiro se a conversão foi efetuada e falso caso contrário</returns>
        public static Boolean ConvertStringToDecimalZero(String value, out Decimal result)
        {
            // On failure result is 0, the same as a parsed "0". The return value is the only way
            // to tell them apart.
            result = 0;
            // Uses the culture-specific pattern from the static constructor, which admits no sign.
            Regex numberCheck = new Regex(regExMoney);
            try
            {
                if (numberCheck.Match(value).Success)
                {
                    result = Decimal.Parse(value);
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        
        /// <summary>
        /// Converte uma string, se ela for numérica positiva ou negativa (ela pode ser um decimal), para um decimal.
        /// </summary>
        /// <param name="value">String que será convertida</param>
        /// <param name="result">Resultado apenas se for possível converter value para um decimal</param>
        /// <returns>Retorna verdadeiro se a conversão foi efetuada e falso caso contrário</returns>
        public static Boolean ConvertStringToDecimalZero2(String value, out Decimal result)
        {
            result = 0;
            // The pattern allows a minus before or after the number. Decimal.Parse accepts a
            // trailing sign, so "12,50-" gives -12.50 in a comma culture.
            Regex numberCheck = new Regex(regExMoneyPositiveNegative);
            try
            {
                if (numberCheck.Match(value).Success)
                {
                    result = Decimal.Parse(value);
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Verifica se uma string é null ou vazia
        /// </summary>
        /// <param name="value">String que será analisada</param>
        /// <returns>Retorna true caso a string for null ou vazia, false caso contrário</returns>
        public static Boolean StringIsEmptyOrNull(String value)
        {
            // Whitespace-only strings count as not empty.
            return value == null || value == String.Empty;
        }

        /// <summary>
        /// Converte uma string para um tipo DateTime
        /// </summary>
        /// <param name="value">String que será convertida</param>
        /// <param name="fmt">Formato do DateTime que será utilizado na conversão</param>
        /// <param name="result">Resultado da conversão</param>
        /// <returns>Retorna verdadeiro se a conversão for efetuada e falso caso contrário</returns>
        public static Boolean ConvertStringToDateTime(String value, String fmt, out DateTime result)
        {
            result = DateTime.MinValue;
            try
            {
                // Parsing uses the invariant culture, so names and separators in fmt are
                // invariant. A null value or fmt, or a mismatch, returns false with result at
                // DateTime.MinValue.
                result = DateTime.ParseExact(value, fmt, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Extrai os números de uma string
        /// </summary>
        /// <param name="snumbers">String que será extraido os números</param>
        /// <param name="result">Resultado da extração</param>
        /// <returns>Retorna true se a extração for efetuada e false caso a string não possua números</returns>
        public static Boolean ExtractNumbersFromString(String snumbers, out Int64 result)
        {
            result = 0;
            try
            {
                // Every digit is kept and joined, so "(11) 3456-7890" becomes 1134567890 and "-5"
                // becomes 5. A null snumbers throws here and returns false.
                String num_string = System.Text.RegularExpressions.Regex.Replace(snumbers, @"[^\d]", "");
                if (String.IsNullOrEmpty(num_string)) return false;
                // Leading zeros vanish ("007" gives 7). More than 19 digits overflows and returns
                // false.
                result = Int64.Parse(num_string);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Verifica se algum dos controles pais foi criado em tempo de design.
        /// </summary>
        /// <param name="c">Controle a ser checado.</param>
        /// <returns>True caso seja em tempo de desing.</returns>
        public static Boolean CheckIfParentInDesignMode(Control c)
        {
            // Only a control that itself implements ISite is checked directly. Otherwise only the
            // Site of each parent is read.
            if (c is ISite)
            {
                if (((ISite)c).DesignMode) return true;
            }
            // c must not be null.
            Control tParent = c.Parent;
            while (tParent != null)
            {
                if (tParent.Site != null)
                {
                    if (tParent.Site.DesignMode) return true;
                }
                tParent = tParent.Parent;
            }
            return false;
        }

        /// <summary>
        /// Verifica se está no modo de design baseando-se no processo atual e não no componente.
        /// Esse método é utilizado qunado não é possível utilizar o controle de DesignMode com certeza.
        /// </summary>
        /// <returns>Retorna se está no modo de design ou não.</returns>
        public static Boolean CheckInDesignModeByProcess()
        {
            // Works where Site is not yet assigned, e.g. in a constructor, where
            // Component.DesignMode still reads false.
            return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        }

        /// <summary>
        /// Verifica se o programa está rodando em modo debug.
        /// </summary>
        /// <returns>Retorna se está em modo debug.</returns>
        public static bool IsDebugMode()
        {
            try
            {
                // Reports an attached debugger, not a Debug build.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    return true;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Retorna o trimestre atual.
        /// </summary>
        /// <returns>Retorna o array com as datas iniciais e finais do trimestre.</returns>
        public static DateTime[] DatesOfQuarter()
        {
            return DatesOfQuarter(DateTime.Now);
        }

        /// <summary>
        /// Retorna o trimestre do periodo informado no parametro.
        /// </summary>
        /// <returns>Retorna o array com as datas iniciais e finais do trimestre.</returns>
        public static DateTime[] DatesOfQuarter(DateTime dtmValue)
        {
            // Variáveis
            DateTime[] returnDate = new DateTime[2];
            // This is the last month of the quarter. May gives ceil(5/3)*3 = 6, so the result is
            // [1 Apr, 30 Jun].
            int lastMonthOfQuarter = (int)Math.Ceiling((double)dtmValue.Month / 3) * 3;

            // Primeiro dia do trimestre.
            int firstMonth = lastMonthOfQuarter - 2;
            // Último dia do trimestre.
            int daysToEom = DateTime.DaysInMonth(dtmValue.Year, lastMonthOfQuarter);

            // Montando o retorno.
            returnDate[0] = new DateTime(dtmValue.Year, firstMonth, 1);
            // Both dates are at midnight. The end value is the start of the last day, not its end.
            returnDate[1] = new DateTime(dtmValue.Year, lastMonthOfQuarter, daysToEom);

            return returnDate;
        }

        /// <summary>
        /// Retorna o primeiro dia do mês informado no parametro.
        /// </summary>
        /// <param name="dtDate">Mês.</param>
        /// <returns>Primeiro dia do mês.</returns>
        public static DateTime GetFirstDayOfMonth(DateTime dtDate)
        {
            // Convert
            DateTime firstDate = dtDate;
            // The time of day of dtDate is kept.
            firstDate = firstDate.AddDays(-(firstDate.Day - 1));
            return firstDate;
        }

        /// <summary>
        /// Retorna o primeiro dia do mês informado no parametro.
        /// </summary>
        /// <param name="iMonth">Mês.</param>
        /// <returns>Primeiro dia do mês.</returns>
        public static DateTime GetFirstDayOfMonth(int iMonth)
        {
            // iMonth must be 1 to 12 or the constructor throws. The year is always the current
            // local year.
            var firstDate = new DateTime(DateTime.Now.Year, iMonth, 1);
            firstDate = firstDate.AddDays(-(firstDate.Day - 1));
            return firstDate;
        }

        /// <summary>
        /// Retorna o último dia do mês informado no parametro.
        /// </summary>
        /// <param name="dtDate">Mês.</param>
        /// <returns>Último dia do mês.</returns>
        public static DateTime GetLastDayOfMonth(DateTime dtDate)
        {
            // Convert
            DateTime lastDate = dtDate;
            // Moving a month forward and then back by the new day lands on the last day. For 31
            // Jan, AddMonths gives 28 Feb (non-leap), and minus 28 days gives 31 Jan. For 15 Jan,
            // 15 Feb minus 15 days gives 31 Jan. Time of day is kept.
            lastDate = lastDate.AddMonths(1);
            lastDate = lastDate.AddDays(-(lastDate.Day));
            return lastDate;
        }

        /// <summary>
        /// Retorna o último dia do mês informado no parametro.
        /// </summary>
        /// <param name="iMonth">Mês.</param>
        /// <returns>Último dia do mês.</returns>
        public static DateTime GetLastDayOfMonth(int iMonth)
        {
            // iMonth must be 1 to 12. A December input steps into January of the next year and
            // back.
            DateTime lastDate = new DateTime(DateTime.Now.Year, iMonth, 1);
            lastDate = lastDate.AddMonths(1);
            lastDate = lastDate.AddDays(-(lastDate.Day));
            return lastDate;
        }

        /// <summary>
        /// Método para checar se o tamanho do arquivo a ser anexado é maior que o limite máximo de arquivo.
        /// </summary>
        /// <param name="tamanhoArquivo">Tamanho do Arquivo.</param>
        /// <param name="dsNomeArquivo">Descrição do arquivo.</param>
        /// <returns>Flag que informa se o arquivo deve ser anexado.</returns>
        public static Boolean verificaTamanhoMaximoAnexos( Decimal tamanhoArquivo, String dsNomeArquivo ) 
        {
            // tamanhoArquivo is in bytes. Decimal division makes the test exactly size > 51 × 1
            // 048 576 = 53 477 376 bytes.
            if (tamanhoArquivo / (1024 * 1024) > 51) 
            {
                MessageBox.Show(String.Format("Não foi possível incluir o arquivo {0}, pois seu tamanho ultrapassou o limite de 50 MB.", dsNomeArquivo), "LawOffice", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // true means the file is over the limit, after the message box has been shown.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Verifica se a aplicação está conectada a internet.
        /// </summary>
        /// <returns>Se a aplicação está conectada ou não.</returns>
        public static Boolean HasAnInternetConnectionAvailable()
        {
            try
            {
                // Only name resolution is tested; no connection to the host is opened. The call
                // blocks until resolution finishes or fails.
                System.Net.IPHostEntry hostEntry = System.Net.Dns.Resolve("www.connectivity-check.example");
                int addressCount = 0;
                foreach(System.Net.IPAddress address in hostEntry.AddressList){ addressCount++; }

                // Any resolution error is reported as false.
                return (addressCount > 0) ? true : false;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Método para o desenho da imagem da aba inativa na forma modelo do Acrobat Reader
        /// </summary>
        /// <param name="imageList">ImageList</param>
        /// <param name="imageIndex">Index da imagem</param>
        /// <param name="graphics">Desenho da imagem</param>
        /// <param name="location">Local do desenho</param>
        public static void ImageListDraw(ImageList imageList, int imageIndex, Graphics graphics, Point location)
        {
            // The public overload always draws enabled, so the back colour is not used.
            ImageListDraw(imageList, imageIndex, graphics, location, true, Color.Empty);
        }

        /// <summary>
        /// Método para o desenho da imagem da aba inativa na forma modelo do Acrobat Reader.
        /// </summary>
        /// <param name="imageList">ImageList.</param>
        /// <param name="imageIndex">Index da imagem.</param>
        /// <param name="graphics">Desenho da imagem.</param>
        /// <param name="location">Local do desenho.</param>
        /// <param name="enabled">Habilitado.</param>
        /// <param name="backColor">Cor do desenho.</param>
        private static void ImageListDraw(ImageList imageList, int imageIndex, Graphics graphics, Point location, bool enabled, Color backColor)
        {
            // An index outside the list draws nothing and raises no error.
            if (imageIndex > imageList.Images.Count - 1 || imageIndex < 0) return;
            // ImageList_GetIcon creates a new icon handle owned here. Icon.FromHandle does not
            // take ownership, which is why DestroyIcon is called explicitly.
            IntPtr pIcon = ImageList_GetIcon(imageList.Handle, imageIndex, 0);
            Icon icon = Icon.FromHandle(pIcon);
            Bitmap bitmap = IconToAlphaBitmap(icon);
            if (enabled)
                graphics.DrawImage(bitmap, location.X, location.Y);
            else
                ControlPaint.DrawImageDisabled(graphics, bitmap, location.X, location.Y, backColor);
            DestroyIcon(pIcon);
            icon.Dispose();
            bitmap.Dispose();

        }

        /// <summary>
        /// Converte icon para Bitmap.
        /// </summary>
        /// <param name="ico">Icon do desenho.</param>
        /// <returns>Bitmap.</returns>
        private static Bitmap IconToAlphaBitmap(Icon ico)
        {
            ICONINFO info = new ICONINFO();
            // The mask and colour bitmaps returned are copies owned by this method.
            GetIconInfo(ico.Handle, out info);
            // FromHbitmap copies the pixels, so the handles can be deleted right after. It drops
            // alpha, which is why the raw bits are re-read below.
            Bitmap returnBitmap = Bitmap.FromHbitmap(info.hbmColor);
            DeleteObject(info.hbmColor);
            DeleteObject(info.hbmMask);
            // Below 32 bits per pixel there is no alpha channel to recover.
            if (Image.GetPixelFormatSize(returnBitmap.PixelFormat) < 32)
            {
                returnBitmap.Dispose();
                return ico.ToBitmap();
            }
            BitmapData bitmapData;
            Rectangle bounds = new Rectangle(0, 0, returnBitmap.Width, returnBitmap.Height);
            bitmapData = returnBitmap.LockBits(bounds, ImageLockMode.ReadOnly, returnBitmap.PixelFormat);
            // Wraps the locked bytes as ARGB without copying them.
            Bitmap returnBitmapCheck = new Bitmap(bitmapData.Width, bitmapData.Height, bitmapData.Stride, PixelFormat.Format32bppArgb, bitmapData.Scan0);
            bool isAlphaBitmap = false;
            for (int y = 0; y <= bitmapData.Height - 1; y++)
            {
                for (int x = 0; x <= bitmapData.Width - 1; x++)
                {
                    // Each pixel is 4 bytes at Stride*y + 4*x. With stride 64, pixel (3, 2) is at
                    // offset 140.
                    Color pixelColor = Color.FromArgb(Marshal.ReadInt32(bitmapData.Scan0, (bitmapData.Stride * y) + (4 * x)));
                    // Only a partially transparent pixel (alpha 1 to 254) counts as real alpha.
                    // Icons whose alpha is all 0 or all 255 take the ToBitmap path.
                    if (pixelColor.A > 0 & pixelColor.A < 255)
                    {
                        isAlphaBitmap = true;
                        break;
                    }
                }
                if (isAlphaBitmap) break;
            }
            returnBitmap.UnlockBits(bitmapData);
            // The copy is taken before the bitmap that owns the bits is released.
            Bitmap alphaBitmap = isAlphaBitmap ? new Bitmap(returnBitmapCheck) : ico.ToBitmap();
            returnBitmapCheck.Dispose();
            returnBitmap.Dispose();
            return alphaBitmap;
        }

        /// <summary>
        /// Checa se o assembly existe na pasta de execução.
        /// </summary>
        /// <param name="assembly">Nome do assembly para ser verificado.</param>
        /// <returns>Se a assembly existe ou não.</returns>
        public static Boolean ExistsAppAssemblies(String assembly)
        {
            // Only top-level *.dll files are listed, from the private bin path when set, otherwise
            // the base directory.
            String[] strAppAssemblies = Directory.GetFiles((AppDomain.CurrentDomain.RelativeSearchPath ?? AppDomain.CurrentDomain.BaseDirectory), "*.dll");
            // The file name is compared whole and case-insensitively, so assembly must include
            // ".dll"; "Foo.dll" does not match "MyFoo.dll".
            return (strAppAssemblies != null && strAppAssemblies.Length > 0) ? String.IsNullOrEmpty(strAppAssemblies.FirstOrDefault(item => Path.GetFileName(item).Equals(assembly, StringComparison.InvariantCultureIgnoreCase))) == false : false;
        }

        /// <summary>
        /// Função para encontrar um controle superior.
        /// </summary>
        /// <param name="ctrl">Referencia do controle atual.</param>
        /// <param name="typeToFind">Tipo do controle.</param>
        /// <returns>Retorna o controle encontrado.</returns>
        public static System.Windows.Forms.Control FindNextParentControl(System.Windows.Forms.Control ctrl, Type typeToFind)
        {
            // The search starts at the parent, never ctrl itself. It returns null at the top.
            // Exact type or subclass match only, so an interface type never matches.
            if (ctrl.Parent == null)
                return null;
            else if (ctrl.Parent.GetType() == typeToFind || ctrl.Parent.GetType().IsSubclassOf(typeToFind))
                return ctrl.Parent;
            else
                return FindNextParentControl(ctrl.Parent, typeToFind);

        }

        #region Pinvokes
        
        [DllImport("comctl32.dll", EntryPoint = "ImageList_GetIcon")]
        // Static Function Function only retrieves the handle to an icon
        private static extern IntPtr ImageList_GetIcon(IntPtr himl, int i, int diFlags);

        [DllImport("User32.dll", EntryPoint = "DestroyIcon")]
        // user32 Function for destroy Icon
        private static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject", SetLastError = true)]
        // gdi32 Drawing function
        private static extern bool DeleteObject(IntPtr hObject);


        [DllImport("user32.dll")]
        // user32 function for icon info
        static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo);
        #endregion

    }


    /// <summary>
    /// ToListOfType function
    /// </summary>
    public static class GenericListConverter
    {
        // NOTE: 'this' keyword is just part of method signature 
        public static T2 AsType<T1, T2>(this T1 model) where T1 : T2
        {
            return model;
        }

        /// <summary>
        /// T2 cannot be inferred, so both type arguments must be given. An IList argument binds to
        /// the more specific IList overload.
        /// </summary>
        public static IList<T2> ToListOfType<T1, T2>(this System.Collections.Generic.IEnumerable<T1> myList) where T1 : T2
        {
            return myList.ToList().ConvertAll(AsType<T1, T2>);
        }
        public static IList<T2> ToListOfType<T1, T2>(this IList<T1> myList) where T1 : T2
        {
            // Always returns a new list. Changes to it do not touch myList.
            return new List<T1>(myList).ConvertAll(AsType<T1, T2>);
        }

        /// <summary>
        /// Converts the list to a list of T2 by casting each item.
        /// </summary>
        public static IList<T2> ToListOfTypeCast<T1, T2>(this IList<T1> myList) where T1 : T2
        {
            // Each item goes through object and is cast to T2.
            return (from object item in myList.ToList() select (T2)item).ToList();
        }

    }

    /// <summary>
    /// PropertyComparer class
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PropertyComparer<T> : IEqualityComparer<T>
    {
        // Create a field for the PropertyInfo object:
        private System.Reflection.PropertyInfo _PropertyInfo;

        // Create the constructor that assigns a specific property based on the name:
        public PropertyComparer(string propertyName)
        {
            // Only public instance properties are found.
            _PropertyInfo = typeof(T).GetProperty(propertyName, System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

            if (_PropertyInfo == null)
            {
                // An unknown name fails here at construction rather than at the first comparison.
                throw new ArgumentException(string.Format("{0} is not a property of type {1}.", propertyName, typeof(T)));
            }
        }

        #region IEqualityComparer<T> Members

        // Implement the necessary Equals method:
        public bool Equals(T x, T y)
        {
            // x and y must not be null, or GetValue throws.
            object xValue = _PropertyInfo.GetValue(x, null);
            object yValue = _PropertyInfo.GetValue(y, null);

            if (xValue == null)
                return yValue == null;
            
            // Uses the value's own Equals, so boxed numbers compare by value and strings are
            // case-sensitive.
            return xValue.Equals(yValue);
        }

        public int GetHashCode(T obj)
        {
            object propertyValue = _PropertyInfo.GetValue(obj, null);
            
            // 0 for a null value keeps hashing consistent with Equals treating two nulls as equal.
            if (propertyValue == null)
                return 0;

            return propertyValue.GetHashCode();
        }

        #endregion
    }
}
