/*
 * Holds one interview's account data, invoice and postal addresses, purchase and payment details,
 * and lifecycle timestamps. Every property is private, and the class declares no constructor or
 * methods, so nothing outside the class can read or set them. Flag-like and money values such as
 * NeedsInvoice, IsPaymentConfirmed and Price are strings rather than booleans or numbers.
 */
using System;

namespace BravaTro.Common
{
    public class Interview
    {
        private Int32 Id { get; set; }
        private Int64 InterviewId { get; set; }
        private String UserName { get; set; }
        private String Email { get; set; }
        private String PasswordHash { get; set; }

        private String NeedsInvoice { get; set; }
        private String InvoiceName { get; set; }
        private String InvoiceCountry { get; set; }
        private String InvoiceCity { get; set; }
        private String InvoiceAddress { get; set; }
        private String InvoiceZip { get; set; }
        private String InvoiceVatNumber { get; set; }
        private String PostalName { get; set; }
        private String PostalCountry { get; set; }
        private String PostalCity { get; set; }
        private String PostalAddress { get; set; }
        private String PostalZip { get; set; }

        private String InterviewType { get; set; }
        private String PaymentType { get; set; }
        private String PaymentId { get; set; }
        private String PromotionCode { get; set; }
        private String Price { get; set; }

        private String IsPaymentConfirmed { get; set; }

        /// <summary>
        /// Each timestamp stays DateTime.MinValue until it is assigned.
        /// </summary>
        private DateTime Created { get; set; }
        private DateTime PaymentStarted { get; set; }
        private DateTime PaymentConfirmed { get; set; }
        private DateTime Finished { get; set; }
        private DateTime Uploaded { get; set; }
        private DateTime Downloaded { get; set; }
        private DateTime Deleted { get; set; }
        private DateTime EmailChanged { get; set; }
    }
}
