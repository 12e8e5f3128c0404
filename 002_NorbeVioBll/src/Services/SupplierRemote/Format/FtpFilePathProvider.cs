/*
 * Builds the remote FTP paths for uploaded order files. GetFileName left-pads the customer number
 * with zeros to the subclass's CharacterLength, puts the subclass Prefix in front and uses the
 * unique id as the extension. Each subclass chooses those two values, the folders, and whether an
 * upload goes to a temporary path first. PurchaseOrderFtpClient reads TemporaryFileCreationNeeded,
 * calls GetTemporaryFilePath only when it is true, and then moves that file to GetFilePath.
 */
using System;
using System.IO;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    public abstract class FtpFilePathProvider
    {
        protected string FtpFolder;

        protected abstract string Prefix { get; }

        protected abstract int CharacterLength { get; }

        public abstract bool TemporaryFileCreationNeeded { get; }

        public abstract string GetFilePath(string customernNumber, string uniqueId);

        public abstract string GetTemporaryFilePath(string customernNumber, string uniqueId);

        protected FtpFilePathProvider(string ftpFolder)
        {
            FtpFolder = ftpFolder;
        }

        /// <summary>
        /// Example: Prefix "b", CharacterLength 7, customer "1234" and id "99" give "b0001234.99".
        /// Numbers already at or over the length are kept whole and are not cut.
        /// </summary>
        protected string GetFileName(string customernNumber, string uniqueId)
        {
            while (customernNumber.Length < CharacterLength)
            {
                customernNumber = customernNumber.Insert(0, "0");
            }

            return Prefix + customernNumber + "." + uniqueId;
        }
    }

    public class VvsXmlFtpFilePathProviderImpl : FtpFilePathProvider
    {
        public VvsXmlFtpFilePathProviderImpl(string ftpFolder) : base(ftpFolder)
        {}

        protected override string Prefix => "b";

        protected override int CharacterLength => 7;

        /// <summary>
        /// Uploads go straight to the final path, so PurchaseOrderFtpClient does not reach
        /// GetTemporaryFilePath for this provider.
        /// </summary>
        public override bool TemporaryFileCreationNeeded => false;

        public override string GetFilePath(string customernNumber, string uniqueId)
        {
            return Path.Combine(FtpFolder, GetFileName(customernNumber, uniqueId));
        }

        public override string GetTemporaryFilePath(string customernNumber, string uniqueId)
        {
            throw new InvalidOperationException("Temporary file creation not needed for this format.");
        }
    }


    public class OtraLinkFtpFilePathProviderImpl : FtpFilePathProvider
    {
        public OtraLinkFtpFilePathProviderImpl(string ftpFolder) : base(ftpFolder)
        {
        }

        protected override string Prefix => "b";

        protected override int CharacterLength => 7;

        public override bool TemporaryFileCreationNeeded => true;

        public override string GetFilePath(string customernNumber, string uniqueId)
        {
            // A null or empty folder falls back to READY.
            return Path.Combine(string.IsNullOrEmpty(FtpFolder) ? "READY" : FtpFolder, GetFileName(customernNumber, uniqueId));
        }

        public override string GetTemporaryFilePath(string customernNumber, string uniqueId)
        {
            // The temporary file sits in the fixed Import/BESTILL folder whatever FtpFolder is, so
            // the later move crosses folders.
            return Path.Combine("Import/BESTILL", GetFileName(customernNumber, uniqueId));
        }
    }

    public class EfoNelfo40FtpFilePathProvider : FtpFilePathProvider
    {

        public EfoNelfo40FtpFilePathProvider(string ftpFolder) : base(ftpFolder)
        {
        }

        /// <summary>
        /// With width 6, customer "1234" and id "99" give "B4001234.99".
        /// </summary>
        protected override string Prefix => "B4";

        protected override int CharacterLength => 6;

        public override bool TemporaryFileCreationNeeded => true;

        public override string GetFilePath(string customernNumber, string uniqueId)
        {
            return Path.Combine(FtpFolder, GetFileName(customernNumber, uniqueId));
        }

        public override string GetTemporaryFilePath(string customernNumber, string uniqueId)
        {
            // The temporary copy sits beside the final file under a _temp_ prefix, for example
            // "_temp_B4001234.99".
            return Path.Combine(FtpFolder, "_temp_" + GetFileName(customernNumber, uniqueId));
        }
    }

    public class EfoNelfo40XmlFtpFilePathProvider : FtpFilePathProvider
    {

        public EfoNelfo40XmlFtpFilePathProvider(string ftpFolder) : base(ftpFolder)
        {
        }

        /// <summary>
        /// Same as EfoNelfo40FtpFilePathProvider but with the prefix XB4, so customer "1234" and id
        /// "99" give "XB4001234.99".
        /// </summary>
        protected override string Prefix => "XB4";

        protected override int CharacterLength => 6;

        public override bool TemporaryFileCreationNeeded => true;

        public override string GetFilePath(string customernNumber, string uniqueId)
        {
            return Path.Combine(FtpFolder, GetFileName(customernNumber, uniqueId));
        }

        public override string GetTemporaryFilePath(string customernNumber, string uniqueId)
        {
            return Path.Combine(FtpFolder, "_temp_" + GetFileName(customernNumber, uniqueId));
        }
    }

    /// <summary>
    /// Default naming: b plus a seven-digit customer number, written through a _temp_ file in the
    /// same folder.
    /// </summary>
    public class GeneralFtpFilePathProvider : FtpFilePathProvider
    {
        public GeneralFtpFilePathProvider(string ftpFolder) : base(ftpFolder)
        {
        }

        protected override string Prefix => "b";

        protected override int CharacterLength => 7;

        public override bool TemporaryFileCreationNeeded => true;

        public override string GetFilePath(string customernNumber, string uniqueId)
        {
            return Path.Combine(FtpFolder, GetFileName(customernNumber, uniqueId));
        }

        public override string GetTemporaryFilePath(string customernNumber, string uniqueId)
        {
            return Path.Combine(FtpFolder, "_temp_" + GetFileName(customernNumber, uniqueId));
        }
    }
}
