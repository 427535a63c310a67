// Stand-in for the document engine's contract: the engine asks reference data (NSI) through it.
using System;
using System.Data;

namespace TISystems.TTC.DocEngine
{
    public interface INsiProvider
    {
        DataTable GetNsiData(string classifierSymbolicId, string filter);

        DataTable GetNsiData(string classifierSymbolicId);

        string GetNsiDataValue(string classifierSymbolicId, string valueColumnId, string resultColumnId, string value);

        string GetCustomDataValue(string requestId, params string[] parameters);

        string GetSettingsParameterValue(string parameterId);

        string GetSpecifiedPartOfAddress(string address, string fieldName, bool getPrefix);

        string GetSpecifiedPartOfMunicipalAddress(string address, string fieldName, string subFieldName);

        string GetAddressCode(string address);

        string GetAddressFiasCode(string address);

        string BuildAddressInNineCommasFormat(string index, string region, string district, string city, string town, string street, string house, string corp, string flat);

        string ConvertNineCommasAddressToUnformalText(string address);

        string ConvertNineCommasAddressToUnformalText(string address, bool includePostalCode);

        bool IsAddressInNineCommasFormat(string address);

        string GetAbonentContextProperty(string propertyName, Guid? abonentId = null);

        XmlRepresentation GetRepresentationForAssociatedDocument(Guid currentDocumentId, string targetPackageTransaction);

        bool IsAssociatedDocumentExists(Guid currentDocumentId, string targetPackageTransaction);

        string GetMainPackageDocumentNameByKnd(Guid currentDocumentId, string knd);

        string GetSignatureContainerFileName(Guid currentPackageId);

        string GetDocflowIdByMainPackageFileName(Guid abonentId, string value);

        string GetDocumentTypeByName(string typeName);

        string GetContainerTypeName(string typeName);

        string GetSignerSettingByParamName(string signerParam);

        string GetAddressInReadableForm(string address);

        string GetPropertyValueOfPackageSignature(Guid currentDocumentId, string transactionCode, string propertyName);

        string GetDocflowStatusText(Guid documentId);

        int GetDocflowStatus(Guid documentId);

        string BuildMunicipalAddressInNineCommasFormat(string index, string regionCode, string municipalAreaFullName, string municipalAreaCode, string sattlementFullName, string sattlementCode, string placeName, string placePRefix, string planName, string planPrefix, string streetName, string streetPrefix, string steadNum, string firstHouseNum, string firstHouseType, string secondHouseNum, string secondHouseType, string thirdHouseNum, string thirdHouseType, string flatNum, string flatType, string roomNum, string roomType);

        string ConvertToNineCommaFormat(string fiasId, string postcode, string firstHouseNum, string firstHouseType, string secondHouseNum, string secondHouseType, string thirdHouseNum, string thirdHouseType, string flatNum, string flatType);
    }
}
