/*
 * Answers every reference-data, address, document-flow and signer query with a fixed neutral value
 * and ignores all arguments. Lookups return an empty DataTable, string.Empty, false, null or -1;
 * no member throws. Only GetCustomDataValue and GetSettingsParameterValue are virtual, so those
 * two are the members a subclass can override.
 */
using System;
using System.Data;
using TISystems.TTC.DocEngine;

namespace Jalmevo.TTC.DocEngine
{
    public class NsiProvider : INsiProvider
    {
        public DataTable GetNsiData(string classifierSymbolicId, string filter)
        {
            // Each call returns a new DataTable with no columns or rows, so callers can modify it
            // without affecting later calls.
            return new DataTable();
        }

        public DataTable GetNsiData(string classifierSymbolicId)
        {
            return new DataTable();
        }

        /// <summary>
        /// Always yields string.Empty, whatever classifier, columns or value are named.
        /// </summary>
        public string GetNsiDataValue(string classifierSymbolicId, string valueColumnId, string resultColumnId, string value)
        {
            return string.Empty;
        }

        public virtual string GetCustomDataValue(string requestId, params string[] parameters)
        {
            return string.Empty;
        }

        public virtual string GetSettingsParameterValue(string parameterId)
        {
            return string.Empty;
        }

        /// <summary>
        /// This method and the address decomposition and coding methods after it return
        /// string.Empty even for a well-formed address.
        /// </summary>
        public string GetSpecifiedPartOfAddress(string address, string fieldName, bool getPrefix)
        {
            return string.Empty;
        }

        public string GetSpecifiedPartOfMunicipalAddress(string address, string fieldName, string subFieldName)
        {
            return string.Empty;
        }

        public string GetAddressCode(string address)
        {
            return string.Empty;
        }


        public string GetAddressFiasCode(string address)
        {
            return string.Empty;
        }

        /// <summary>
        /// Every part is ignored, so the assembled address is string.Empty even when all nine parts
        /// are filled.
        /// </summary>
        public string BuildAddressInNineCommasFormat(string index, string region, string district, string city, string town, string street,
            string house,
            string corp, string flat)
        {
            return string.Empty;
        }

        public string ConvertNineCommasAddressToUnformalText(string address)
        {
            return string.Empty;
        }
        public string ConvertNineCommasAddressToUnformalText(string address, bool includePostalCode)
        {
            return string.Empty;
        }

        public bool IsAddressInNineCommasFormat(string address)
        {
            // Every address, empty or not, is reported as not being in the nine-comma format.
            return false;
        }

        public string GetAbonentContextProperty(string propertyName, Guid? abonentId = null)
        {
            // abonentId defaults to null and is never read; the result is string.Empty either way.
            return string.Empty;
        }

        public XmlRepresentation GetRepresentationForAssociatedDocument(Guid currentDocumentId, string targetPackageTransaction)
        {
            // Returns null rather than an empty representation, so callers must check for null
            // before using the result.
            return null;
        }

        public bool IsAssociatedDocumentExists(Guid currentDocumentId, string targetPackageTransaction)
        {
            // Matches the null representation above: no associated document is ever reported.
            return false;
        }

        public string GetMainPackageDocumentNameByKnd(Guid currentDocumentId, string knd)
        {
            return string.Empty;
        }

        public string GetSignatureContainerFileName(Guid currentPackageId)
        {
            return string.Empty;
        }

        public string GetDocflowIdByMainPackageFileName(Guid abonentId, string value)
        {
            return string.Empty;
        }

        public string GetDocumentTypeByName(string typeName)
        {
            return string.Empty;
        }


        public string GetContainerTypeName(string typeName)
        {
            return string.Empty;
        }

        public string GetSignerSettingByParamName(string signerParam)
        {
            return string.Empty;
        }

        public string GetAddressInReadableForm(string address)
        {
            return string.Empty;
        }

        public string GetPropertyValueOfPackageSignature(Guid currentDocumentId, string transactionCode, string propertyName)
        {
            return string.Empty;
        }

        public string GetDocflowStatusText(Guid documentId)
        {
            return string.Empty;
        }

        public int GetDocflowStatus(Guid documentId)
        {
            // Every document gets status -1, while the matching text method returns string.Empty.
            return -1;
        }

        public string BuildMunicipalAddressInNineCommasFormat(string index, string regionCode, string municipalAreaFullName, string municipalAreaCode,
            string sattlementFullName, string sattlementCode, string placeName, string placePRefix, string planName, string planPrefix,
            string streetName, string streetPrefix, string steadNum, string firstHouseNum, string firstHouseType, string secondHouseNum, string secondHouseType,
            string thirdHouseNum, string thirdHouseType, string flatNum, string flatType, string roomNum, string roomType)
        {
            return string.Empty;
        }

        public string ConvertToNineCommaFormat(string fiasId, string postcode, string firstHouseNum, string firstHouseType, string secondHouseNum, 
            string secondHouseType, string thirdHouseNum, string thirdHouseType, string flatNum, string flatType)
        {
            // None of the identifier, postcode, house or flat parts are read; the result is always
            // string.Empty.
            return string.Empty;
        }
    }
}
