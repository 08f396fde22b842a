namespace Zenmelor.Utils {
    using System;
    using System.Text;
    
    /// <summary>
    /// Provides functionality to handle encoding differences. We use UTF-8 in this framework, since it fits best.
    /// </summary>
    public class EncodingUtils {
        /// <summary>
        /// Shared instances. The constructor is protected, so outside subclasses these are the only
        /// instances.
        /// </summary>
        public static readonly EncodingUtils UTF8;
        public static readonly EncodingUtils UserSystemDependant;
        public static readonly EncodingUtils ASCII;
        public static readonly EncodingUtils WesternEurope;
        static EncodingUtils() {
            UTF8 = new EncodingUtils(System.Text.Encoding.UTF8);
            // Encoding.Default depends on the platform and the machine.
            UserSystemDependant = new EncodingUtils(System.Text.Encoding.Default);
            ASCII = new EncodingUtils(System.Text.Encoding.ASCII);
            WesternEurope = new EncodingUtils(System.Text.Encoding.GetEncoding(1252));
        }
        
        /// <summary>
        /// Gets the underlying encoding.
        /// </summary>
        public System.Text.Encoding ThisEncoding { get; protected set;
        }
        
        protected EncodingUtils(Encoding encoding) {
            this.ThisEncoding = encoding;
        }
        
        /// <summary>
        /// Gets the underlying encoding.
        /// </summary>
        /// <returns></returns>
        public static Encoding GetEncoding() {
            return Get().ThisEncoding;
        }
        
        /// <summary>
        /// Gets the EncodingUtils instance.
        /// </summary>
        /// <returns></returns>
        public static EncodingUtils Get() {
            // Always returns UTF-8, which GetEncoding and ConvertFrom use as their target.
            return UTF8;
        }
        
        /// <summary>
        /// Converts a byte array from another encoding to our internally used encoding (static UTF-8)
        /// </summary>
        /// <param name="oldEncoding">Encoding to convert to our normalized encoding.</param>
        /// <param name="oldEncodedBytes">Bytes to be converted to a normalized encoding.</param>
        /// <returns>Bytes of the string encoded in a normalized encoding. Use EncodingUtils.GetString() to retrieve the string-equivalent of the normalized encoding byte[].</returns>
        public byte[] ConvertFrom(EncodingUtils oldEncoding, byte[] oldEncodedBytes) {
            // The target is always the UTF-8 encoding from Get(), whichever instance this is
            // called on; only oldEncoding affects the result.
            return Encoding.Convert(oldEncoding.ThisEncoding, EncodingUtils.GetEncoding(), oldEncodedBytes);
        }
    }
}
