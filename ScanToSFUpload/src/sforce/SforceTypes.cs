/*
 * Maps the SOAP messages of the Salesforce enterprise API onto plain classes that XmlSerializer
 * reads and writes: a session header, the results of login, query, describe and save calls, and
 * the record types those calls carry. Result and header types sit in the urn:enterprise namespace
 * and records in urn:sobject. Each class's XmlType namespace must match the server's XML, or those
 * elements are skipped on reading and the members keep their defaults. Records travel as sObject
 * and are told apart by xsi:type, so every record class has to be listed in sObject's XmlInclude
 * attributes. Arrays are flattened into repeated elements, and members marked IsNullable are
 * written as xsi:nil elements when null instead of being left out.
 */
using System;
using System.Xml.Serialization;

namespace ScanToSFUpload.sforce {
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:enterprise.soap.sforce.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:enterprise.soap.sforce.com", IsNullable=false)]
    public partial class SessionHeader : System.Web.Services.Protocols.SoapHeader {
        /// <summary>
        /// Deriving from SoapHeader lets a web service proxy put this object in the SOAP Header.
        /// XmlRoot gives the header element its namespace, and AnonymousType keeps the class out of
        /// the schema as a named type.
        /// </summary>
        public string sessionId { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class LoginResult {
        public bool passwordExpired { get; set; }
        /// <summary>
        /// serverUrl is the address the server gives for calls after login, and sessionId is the
        /// value a SessionHeader carries on those calls.
        /// </summary>
        public string serverUrl { get; set; }
        public string sessionId { get; set; }
        public string userId { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class QueryResult {
        /// <summary>
        /// When done is false, more records remain and queryLocator identifies the next batch. size
        /// counts all matching records, so it can be larger than records.Length.
        /// </summary>
        public bool done { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string queryLocator { get; set; }
        /// <summary>
        /// Each record arrives as its own records element with no wrapper element around the list.
        /// Its xsi:type decides which sObject subclass is created, so a query on Account fills the
        /// array with Account objects.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("records")]
        public sObject[] records { get; set; }
        public int size { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class DescribeGlobalResult {
        [System.Xml.Serialization.XmlElementAttribute("sobjects")]
        public DescribeGlobalSObjectResult[] sobjects { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class DescribeGlobalSObjectResult {
        public string label { get; set; }
        public string name { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class DescribeSObjectResult {
        /// <summary>
        /// childRelationships and fields are flattened the same way, with one childRelationships or
        /// fields element per array item.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("childRelationships")]
        public ChildRelationship[] childRelationships { get; set; }
        public bool feedEnabled { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("fields")]
        public Field[] fields { get; set; }
        public string label { get; set; }
        public string name { get; set; }
        public bool updateable { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class ChildRelationship {
        public string childSObject { get; set; }
        public string field { get; set; }
        /// <summary>
        /// relationshipName may come as a nil element, which reads back as null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string relationshipName { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class Field {
        public string label { get; set; }
        public string name { get; set; }
        public fieldType type { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class SaveResult {
        /// <summary>
        /// success tells whether the save worked. When it is false, errors holds one Error per
        /// reason and id is a nil element, read as null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("errors")]
        public Error[] errors { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string id { get; set; }
        public bool success { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class Error {
        public string message { get; set; }
        public StatusCode statusCode { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class SendEmailError {
    }
    
    /// <summary>A record; the objects of STOCS\addressMaster.xml and the uploads derive from it.</summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Account))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Contact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(User))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FeedPost))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Attachment))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sobject.enterprise.soap.sforce.com")]
    public partial class sObject {
        /// <summary>
        /// A record that has not been created yet has a null Id, which is written as an xsi:nil
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Id { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sobject.enterprise.soap.sforce.com")]
    public partial class Account : sObject {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Phone { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public DateTime? CreatedDate { get; set; }
        /// <summary>
        /// Owner is a nested User element rather than an Id string; when the element is missing,
        /// Owner stays null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public User Owner { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sobject.enterprise.soap.sforce.com")]
    public partial class Contact : sObject {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string LastName { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Email { get; set; }
        /// <summary>
        /// DataType date writes only the calendar day, so 1990-05-17 13:45 goes out as 1990-05-17
        /// and the time of day is lost.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public DateTime? Birthdate { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sobject.enterprise.soap.sforce.com")]
    public partial class User : sObject {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sobject.enterprise.soap.sforce.com")]
    public partial class FeedPost : sObject {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Body { get; set; }
        /// <summary>
        /// ContentData holds the file's bytes and is written as base64 text, which grows it by a
        /// third: 3 bytes become 4 characters.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", IsNullable=true)]
        public byte[] ContentData { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ContentDescription { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ContentFileName { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ParentId { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Title { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Type { get; set; }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sobject.enterprise.soap.sforce.com")]
    public partial class Attachment : sObject {
        /// <summary>
        /// Body holds the file's bytes as base64, as FeedPost.ContentData does, and ParentId names
        /// the record the file is attached to.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", IsNullable=true)]
        public byte[] Body { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ParentId { get; set; }
    }
}
