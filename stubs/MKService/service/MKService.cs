// Stand-in for the MKService web service: the web service class behind site/MKService.asmx and the
// data it keeps in a folder ($MKSERVICE_DATA or /tmp/mkservice-data): interviews, payment codes,
// uploads, paid marks and error reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace MKServiceStub
{
    [XmlType(Namespace = MKService.Ns)]
    public enum InterviewType { Normal, Free, Prepare, Interview }

    [XmlType(Namespace = MKService.Ns)]
    public enum PaymentType { Phone, BankTransfer, ByCard, Hack, Req }

    [XmlType(Namespace = MKService.Ns)]
    public enum CodeType { Invalid, Kedvezmény, EgyszerűKedvezményKeretében, ÁtalányKeretében, Aktiválási }

    [XmlType(Namespace = MKService.Ns)]
    public class InterviewHeader
    {
        public long InterviewCode { get; set; }
        public string Email { get; set; }
        public InterviewType InterviewType { get; set; }
    }

    /// <summary>An interview as the service keeps it (interviews/CODE.xml).</summary>
    public class InterviewRecord
    {
        public long InterviewCode;
        public string Email, PasswordHash;
        public bool NeedsInvoice;
        public string InvoiceName, InvoiceCountry, InvoiceCity, InvoiceStreet, InvoicePostalCode, InvoiceVat;
        public string PostalName, PostalCountry, PostalCity, PostalStreet, PostalPostalCode;
        public long PromotionCode;
        public double Price, ClientPrice;
        public InterviewType InterviewType;
        public string FileHash;
        public bool Uploaded;
        public List<long> PaymentCodes = new List<long>();
    }

    [WebService(Namespace = MKService.Ns)]
    [WebServiceBinding(Name = "MKServiceSoap", Namespace = MKService.Ns)]
    public class MKService : WebService
    {
        public const string Ns = "http://tempuri.org/";

        [WebMethod]
        public void Ping()
        {
        }

        [WebMethod]
        public bool CheckClientVersion(string version)
        {
            return version == Store.ClientVersion;
        }

        [WebMethod]
        public void InsertError(string message, int level, string details, byte[] data)
        {
            Store.InsertError(message, level, details, data);
        }

        [WebMethod]
        public long CreateInterview(string email, string passwordHash, bool needsInvoice,
            string invoiceName, string invoiceCountry, string invoiceCity, string invoiceStreet, string invoicePostalCode, string invoiceVat,
            string postalName, string postalCountry, string postalCity, string postalStreet, string postalPostalCode,
            long promotionCode, double price, InterviewType interviewType)
        {
            lock (Store.Sync)
            {
                InterviewRecord r = new InterviewRecord
                {
                    InterviewCode = Store.NewCode(),
                    Email = email, PasswordHash = passwordHash, NeedsInvoice = needsInvoice,
                    InvoiceName = invoiceName, InvoiceCountry = invoiceCountry, InvoiceCity = invoiceCity,
                    InvoiceStreet = invoiceStreet, InvoicePostalCode = invoicePostalCode, InvoiceVat = invoiceVat,
                    PostalName = postalName, PostalCountry = postalCountry, PostalCity = postalCity,
                    PostalStreet = postalStreet, PostalPostalCode = postalPostalCode,
                    PromotionCode = promotionCode, InterviewType = interviewType, ClientPrice = price,
                    // The service bills its own price, not the one the client sends.
                    Price = Store.GetPrice(interviewType, promotionCode)
                };
                Store.Save(r);
                return r.InterviewCode;
            }
        }

        [WebMethod]
        public long GetNewPaymentCode(long interviewCode, string passwordHash)
        {
            lock (Store.Sync)
            {
                InterviewRecord r = Store.Authorize(interviewCode, passwordHash);
                long paymentCode = Store.NewCode();
                Store.AddPaymentCode(r, paymentCode);
                return paymentCode;
            }
        }

        [WebMethod]
        public string GetPaymentUrl(long paymentCode, PaymentType paymentType, long interviewCode, string passwordHash)
        {
            lock (Store.Sync)
            {
                InterviewRecord r = Store.Authorize(interviewCode, passwordHash);
                if (!r.PaymentCodes.Contains(paymentCode))
                    throw Store.Fault("InterviewIdWrong");
                Uri url = Context.Request.Url;
                return string.Format("http://{0}:{1}/stub/pay?paymentCode={2}&paymentType={3}&interviewCode={4}",
                    url.Host, url.Port, paymentCode, paymentType, interviewCode);
            }
        }

        [WebMethod]
        public bool ConfirmPayment(long interviewCode, string passwordHash, PaymentType paymentType)
        {
            lock (Store.Sync)
            {
                InterviewRecord r = Store.Authorize(interviewCode, passwordHash);
                return r.Price <= 0 || Store.IsPaid(interviewCode);
            }
        }

        [WebMethod]
        public InterviewHeader GetInterviewHeaderByPaymentCode(long paymentCode, string passwordHash)
        {
            lock (Store.Sync)
            {
                long interviewCode = Store.InterviewOfPayment(paymentCode);
                if (interviewCode == 0)
                    throw Store.Fault("InterviewIdWrong");
                InterviewRecord r = Store.Authorize(interviewCode, passwordHash);
                return new InterviewHeader { InterviewCode = r.InterviewCode, Email = r.Email, InterviewType = r.InterviewType };
            }
        }

        [WebMethod]
        public double GetPrice(InterviewType interviewType, long promotionCode)
        {
            return Store.GetPrice(interviewType, promotionCode);
        }

        [WebMethod]
        public CodeType GetCodeType(long code)
        {
            lock (Store.Sync)
            {
                Store.CodeEntry entry;
                if (Store.Codes().TryGetValue(code, out entry))
                    return entry.Kind;
                return Store.InterviewOfPayment(code) != 0 ? CodeType.Aktiválási : CodeType.Invalid;
            }
        }

        /// <summary>Registers the hash of the finished, encrypted interview; a new hash starts the upload again.</summary>
        [WebMethod]
        public void SetInterviewFinished(long interviewCode, string password, byte[] fileHash)
        {
            lock (Store.Sync)
            {
                InterviewRecord r = Store.Authorize(interviewCode, Store.PasswordHash(password ?? ""));
                string hash = Convert.ToBase64String(fileHash ?? new byte[0]);
                if (r.FileHash != hash)
                {
                    File.Delete(Store.UploadFile(interviewCode));
                    r.FileHash = hash;
                    r.Uploaded = false;
                    Store.Save(r);
                }
            }
        }

        [WebMethod]
        public long GetUploadStatus(long interviewCode, byte[] fileHash)
        {
            lock (Store.Sync)
            {
                Store.Registered(interviewCode, fileHash);
                string file = Store.UploadFile(interviewCode);
                return File.Exists(file) ? new FileInfo(file).Length : 0;
            }
        }

        /// <summary>Appends the first count bytes of buffer; bufferHash is the SHA-512 of the whole buffer.</summary>
        [WebMethod]
        public void UploadInterviewPart(long interviewCode, byte[] fileHash, byte[] buffer, byte[] bufferHash, int count)
        {
            lock (Store.Sync)
            {
                Store.Registered(interviewCode, fileHash);
                buffer = buffer ?? new byte[0];
                if (Store.TakeFailedChunk(interviewCode)
                    || count < 0 || count > buffer.Length
                    || bufferHash == null || !SHA512.Create().ComputeHash(buffer).SequenceEqual(bufferHash))
                    throw Store.Fault("InvalidBufferHash");
                using (FileStream fs = new FileStream(Store.UploadFile(interviewCode), FileMode.Append, FileAccess.Write))
                    fs.Write(buffer, 0, count);
            }
        }

        [WebMethod]
        public void FinishUpload(long interviewCode, byte[] fileHash)
        {
            lock (Store.Sync)
            {
                InterviewRecord r = Store.Registered(interviewCode, fileHash);
                string file = Store.UploadFile(interviewCode);
                byte[] held = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                if (Convert.ToBase64String(SHA512.Create().ComputeHash(held)) != r.FileHash)
                    throw Store.Fault("InvalidHash");
                r.Uploaded = true;
                Store.Save(r);
            }
        }
    }

    /// <summary>The stand-in's data folder, its codes table and its price list.</summary>
    public static class Store
    {
        public static readonly object Sync = new object();
        public static string DataDir, CodesFile, PricesFile, ClientVersion;
        static readonly Random random = new Random();

        public class CodeEntry
        {
            public CodeType Kind;
            public double Discount;
        }

        public static void Configure(string dataDir, string codesFile, string pricesFile, string clientVersion)
        {
            DataDir = dataDir;
            CodesFile = codesFile;
            PricesFile = pricesFile;
            ClientVersion = clientVersion;
            foreach (string dir in new[] { "interviews", "payments", "uploads", "paid", "failchunks", "errors" })
                Directory.CreateDirectory(Path.Combine(DataDir, dir));
            lock (Sync)
                SeedActivationCodes();
        }

        /// <summary>An activation code of the codes table pays a price-0 interview of the e-mail and password given there.</summary>
        static void SeedActivationCodes()
        {
            foreach (string[] f in Lines(CodesFile))
            {
                long code;
                if (f.Length < 6 || f[1] != "Aktiválási" || !long.TryParse(f[0], out code) || InterviewOfPayment(code) != 0)
                    continue;
                InterviewRecord r = new InterviewRecord
                {
                    InterviewCode = NewCode(), Email = f[3], PasswordHash = PasswordHash(f[4]),
                    InterviewType = (InterviewType)Enum.Parse(typeof(InterviewType), f[5]), Price = 0
                };
                Save(r);
                AddPaymentCode(r, code);
            }
        }

        static IEnumerable<string[]> Lines(string file)
        {
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string t = line.Trim();
                if (t.Length > 0 && !t.StartsWith("#"))
                    yield return t.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public static Dictionary<long, CodeEntry> Codes()
        {
            Dictionary<long, CodeEntry> codes = new Dictionary<long, CodeEntry>();
            foreach (string[] f in Lines(CodesFile))
                codes[long.Parse(f[0])] = new CodeEntry
                {
                    Kind = (CodeType)Enum.Parse(typeof(CodeType), f[1]),
                    Discount = double.Parse(f[2], CultureInfo.InvariantCulture)
                };
            return codes;
        }

        /// <summary>The list price, lowered by the discount of a promotion code that fits the type.</summary>
        public static double GetPrice(InterviewType type, long promotionCode)
        {
            double price = 0;
            foreach (string[] f in Lines(PricesFile))
                if (f[0] == type.ToString())
                    price = double.Parse(f[1], CultureInfo.InvariantCulture);
            CodeEntry entry;
            if (Codes().TryGetValue(promotionCode, out entry)
                && (entry.Kind == CodeType.Kedvezmény
                    || entry.Kind == CodeType.EgyszerűKedvezményKeretében && type == InterviewType.Normal
                    || entry.Kind == CodeType.ÁtalányKeretében && type == InterviewType.Free))
                price = Math.Round(price * (100 - entry.Discount) / 100);
            return price;
        }

        public static string PasswordHash(string password)
        {
            return Convert.ToBase64String(SHA512.Create().ComputeHash(Encoding.UTF8.GetBytes(password)));
        }

        public static SoapException Fault(string errorCode)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode detail = doc.CreateNode(XmlNodeType.Element, SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);
            XmlElement node = doc.CreateElement("errorCode");
            node.InnerText = errorCode;
            detail.AppendChild(node);
            return new SoapException(errorCode, SoapException.ClientFaultCode, "", detail);
        }

        /// <summary>A new 12-digit code that is no interview, payment or table code yet.</summary>
        public static long NewCode()
        {
            Dictionary<long, CodeEntry> codes = Codes();
            while (true)
            {
                long code;
                lock (random)
                    code = 100000000000L + (long)(random.NextDouble() * 899999999999L);
                if (!codes.ContainsKey(code) && Load(code) == null && InterviewOfPayment(code) == 0)
                    return code;
            }
        }

        static string InterviewFile(long code) { return Path.Combine(DataDir, "interviews", code + ".xml"); }
        public static string UploadFile(long code) { return Path.Combine(DataDir, "uploads", code + ".bin"); }

        public static InterviewRecord Load(long code)
        {
            string file = InterviewFile(code);
            if (!File.Exists(file))
                return null;
            using (FileStream fs = File.OpenRead(file))
                return (InterviewRecord)new XmlSerializer(typeof(InterviewRecord)).Deserialize(fs);
        }

        public static void Save(InterviewRecord r)
        {
            string file = InterviewFile(r.InterviewCode);
            using (FileStream fs = File.Create(file + ".new"))
                new XmlSerializer(typeof(InterviewRecord)).Serialize(fs, r);
            if (File.Exists(file))
                File.Delete(file);
            File.Move(file + ".new", file);
        }

        public static void AddPaymentCode(InterviewRecord r, long paymentCode)
        {
            r.PaymentCodes.Add(paymentCode);
            Save(r);
            File.WriteAllText(Path.Combine(DataDir, "payments", paymentCode + ".txt"), r.InterviewCode.ToString());
        }

        public static long InterviewOfPayment(long paymentCode)
        {
            string file = Path.Combine(DataDir, "payments", paymentCode + ".txt");
            return File.Exists(file) ? long.Parse(File.ReadAllText(file).Trim()) : 0;
        }

        /// <summary>The interview, if it exists (NonExistentInterviewCode) and the password hash is its own (UserPasswordMismatch).</summary>
        public static InterviewRecord Authorize(long interviewCode, string passwordHash)
        {
            InterviewRecord r = Load(interviewCode);
            if (r == null)
                throw Fault("NonExistentInterviewCode");
            if (r.PasswordHash != passwordHash)
                throw Fault("UserPasswordMismatch");
            return r;
        }

        /// <summary>The interview, if it exists and fileHash is the hash registered by SetInterviewFinished (InvalidHash).</summary>
        public static InterviewRecord Registered(long interviewCode, byte[] fileHash)
        {
            InterviewRecord r = Load(interviewCode);
            if (r == null)
                throw Fault("NonExistentInterviewCode");
            if (r.FileHash == null || r.FileHash != Convert.ToBase64String(fileHash ?? new byte[0]))
                throw Fault("InvalidHash");
            return r;
        }

        public static bool IsPaid(long interviewCode)
        {
            return File.Exists(Path.Combine(DataDir, "paid", interviewCode.ToString()));
        }

        /// <summary>Test hook only (GET /stub/markpaid): nothing else marks an interview paid.</summary>
        public static bool MarkPaid(long interviewCode)
        {
            if (Load(interviewCode) == null)
                return false;
            File.WriteAllText(Path.Combine(DataDir, "paid", interviewCode.ToString()), DateTime.Now.ToString("o"));
            return true;
        }

        /// <summary>Test hook only (GET /stub/failchunks): the next count chunks are refused as damaged.</summary>
        public static bool FailChunks(long interviewCode, int count)
        {
            if (Load(interviewCode) == null)
                return false;
            File.WriteAllText(Path.Combine(DataDir, "failchunks", interviewCode.ToString()), count.ToString());
            return true;
        }

        public static bool TakeFailedChunk(long interviewCode)
        {
            string file = Path.Combine(DataDir, "failchunks", interviewCode.ToString());
            int count;
            if (!File.Exists(file) || !int.TryParse(File.ReadAllText(file).Trim(), out count) || count <= 0)
                return false;
            File.WriteAllText(file, (count - 1).ToString());
            return true;
        }

        public static void InsertError(string message, int level, string details, byte[] data)
        {
            string name = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt";
            File.WriteAllText(Path.Combine(DataDir, "errors", name),
                "level: " + level + "\n" +
                "details: " + details + "\n" +
                "data: " + Convert.ToBase64String(data ?? new byte[0]) + "\n" +
                "message:\n" + message + "\n", new UTF8Encoding(false));
        }
    }
}
