/*
 * Supplies the country choices shown in sign-up pickers and maps a typed country name back to its
 * identifier. CounttriesList builds a fresh dictionary on every call, from fixed GUID-formatted
 * string keys to display names, with a localized prompt stored under an empty key as the first
 * entry. GetCountryIdByName builds that same dictionary and scans its display names for a match.
 * No state is kept between calls, so each call allocates the whole table again, and a caller can
 * change the dictionary it gets back without affecting other callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvoria.Core.Resx;


namespace Jalvoria.Core.Helpers
{
    /// <summary>
    /// Has no fields, so nothing here needs setup or an order of calls. The prompt text is read
    /// from AppResources each time the list is built and is not cached in this class.
    /// </summary>
    public static class LocalData
    {
        /// <summary>
        /// Returns a new Dictionary from key to display name each time it is called. The dictionary
        /// is only filled by the initializer below and never has entries removed, so enumerating it
        /// yields the entries in the order they are written here. GetCountryIdByName depends on
        /// that order, because it returns the earliest matching entry.
        /// </summary>
        public static Dictionary<string, string> CounttriesList()
        {

            // Keys must stay unique, because the collection initializer calls Add for every pair.
            // A repeated key throws ArgumentException while the list is being built, which breaks
            // every caller, including GetCountryIdByName. Repeated display names raise no error,
            // but a name lookup would only ever return the first of them. Besides countries, the
            // table holds regional and catch-all entries such as Europe, Asia/Pacific Region,
            // Other Country and Satellite Provider, and these are returned and matched like any
            // other entry. A new entry's position in the list decides which entry a partial name
            // lookup finds first.
            return new Dictionary<string, string> {
                {"", AppResources.LabelSelectCountry},
                {"491ccfb4-6eb7-4eb2-b1b4-a01bf4e34617", "Afghanistan"},
                {"5b04f686-9fbb-4edb-bd8b-5f90cf9e0a51", "Aland Islands"},
                {"2d743a7e-0820-41a7-ab6a-7289cbf7c7d3", "Albania"},
                {"6a8dda9e-fb58-4185-b22c-97ec4f6834c4", "Algeria"},
                {"18fc2d8a-c6a3-48ba-ad5f-1d9edbf6e7d3", "American Samoa"},
                {"7210a155-984f-4908-a442-4f04fd8f04b5", "Andorra"},
                {"6564ea5f-bca0-43bc-bcc5-396bcc064903", "Angola"},
                {"c99b8663-a90a-4f28-9727-847a8bd8ead8", "Anguilla"},
                {"2d938acb-b1f6-4fae-bc10-4e23ddd53bed", "Antarctica"},
                {"f2e828dc-970e-4dc9-bbd8-1ff4096ef0bc", "Antigua and Barbuda"},
                {"f915edc4-69e9-45de-a923-7a8f8bf8f117", "Argentina"},
                {"9e79571c-3c39-4559-af27-f8b48ee00ddb", "Armenia"},
                {"a3a22f14-1bea-493c-9ef9-4a9bf726c9b9", "Aruba"},
                {"ddafe4dc-9a76-4a82-8406-b979f3e1f022", "Asia/Pacific Region"},
                {"169d5d62-e29a-490b-bd8d-cdd881c43714", "Australia"},
                {"ee498e62-6ec2-4ef9-96b5-a04b8ad51426", "Austria"},
                {"5345d81c-e9f4-4fcf-99d1-d39b7f86fd92", "Azerbaijan"},
                {"59e8fe37-51d1-4716-886d-b52d171a359f", "Bahamas"},
                {"a29c5618-2785-47e2-a072-88001952b302", "Bahrain"},
                {"8c387690-8125-4a1f-aae2-46de4142fb4d", "Bangladesh"},
                {"425c5312-abf4-4ac2-9576-cdb051ac7973", "Barbados"},
                {"8d62041b-d9c5-4d1c-8527-ace341a33270", "Belarus"},
                {"e7ec3496-19e7-4e38-a28b-59ab844122f5", "Belgium"},
                {"9ccd4593-b870-4905-ab37-3fc0f3b58809", "Belize"},
                {"9bf0a862-972b-4556-be44-efbe673955c4", "Benin"},
                {"2e9d0643-d276-4244-be41-e9757e72fb84", "Bermuda"},
                {"ba71015a-7a0f-412d-adf2-373caea5d890", "Bhutan"},
                {"8b2d834d-a4ec-444a-bc5c-85877c679275", "Bolivia"},
                {"eb7ddc93-75c0-468a-8e60-2ab97c9ce490", "Bonaire, Saint Eustatius and Saba"},
                {"645d023d-a2d1-47f6-b9a8-4a463ff92ef5", "Bosnia and Herzegovina"},
                {"7b76fcba-3326-4e02-b435-f36dd1a3079c", "Botswana"},
                {"110da317-efe0-4f2c-a772-7893ffe2c6df", "Bouvet Island"},
                {"fa5a5ab1-c1b6-465b-b765-cf6a44758b78", "Brazil"},
                {"3dbaee1e-464c-4a1d-8d79-4729930fb012", "British Indian Ocean Territory"},
                {"59737590-2f41-4a53-8054-fae0755a1f21", "Brunei Darussalam"},
                {"143ba30f-6db2-4c52-ab63-25731a65ec0f", "Bulgaria"},
                {"74f1188e-124b-4ae8-84b3-7cfbe9d53fca", "Burkina Faso"},
                {"38270698-7088-4509-9592-31eaed17894f", "Burundi"},
                {"28aa56e9-e4e3-481a-b86a-9ba3636e56ae", "Cambodia"},
                {"018e44ee-8189-4124-a2e3-dec4b7d1063e", "Cameroon"},
                {"9e9ef57c-c841-4929-bd5a-352414eba056", "Canada"},
                {"79b90330-1afe-41ab-8f19-b2d67773901a", "Cape Verde"},
                {"cb31cf91-5548-4150-b57d-7c356fcb3088", "Cayman Islands"},
                {"93eb6620-e4fd-47ef-9c66-cbe95ae52c6c", "Central African Republic"},
                {"db2449b2-1ef4-47e0-b2d2-d394245a9607", "Chad"},
                {"90b0b4c4-fb08-49f8-9d1f-13053969e277", "Chile"},
                {"6b5f3a27-cd72-473f-a6cb-b0fa2e0260e8", "China"},
                {"06195a55-70d4-4ac4-a634-2d2eee61230f", "Christmas Island"},
                {"c96013fc-0221-48ae-b45a-28290989aa62", "Cocos (Keeling) Islands"},
                {"d39a2859-49d7-42da-b3ab-944d59b26148", "Colombia"},
                {"4f5c0e62-fe30-4465-b746-edb6ffafaac6", "Comoros"},
                {"d3673cb4-a177-4631-a407-fdb275109714", "Congo"},
                {"9fabe99c-7d65-43bd-be67-0be0942a4b86", "Congo, The Democratic Republic of the"},
                {"af0397a6-32f9-4a28-9646-5087ab75953b", "Cook Islands"},
                {"4638303a-200f-4758-95ba-d5d3eac2c69a", "Costa Rica"},
                {"7441b258-1422-4e0e-bc7b-5a368a3dc8e9", "Cote d'Ivoire"},
                {"df6cf65e-93e6-42b7-bdb7-1e7e1b5cdab1", "Croatia"},
                {"1b16f0c8-2eb4-4df6-a8ba-cc76936be24f", "Cuba"},
                {"3ac0a9db-5881-4a3e-a05a-46ae1ce04cae", "Curacao"},
                {"2ebe96c9-ca8b-4c4e-a5c0-470914dd1adb", "Cyprus"},
                {"29fdbf8b-6f86-4a41-bd2a-bd61dd2c17d8", "Czech Republic"},
                {"e4a070be-932d-4720-9da7-dd52969bfee5", "Denmark"},
                {"f9d6b94f-a158-43d9-b959-5dcab77fd834", "Djibouti"},
                {"200741b5-16fc-4172-aead-f78ae3ebf79d", "Dominica"},
                {"12924fa8-883b-42cc-86ce-4bd4b751c892", "Dominican Republic"},
                {"e469b9e2-c832-44fd-b286-72840ee879a4", "Ecuador"},
                {"f1a489b9-5565-45cb-bf0b-ac63da2b388b", "Egypt"},
                {"7ab57443-26c3-4797-a5c0-59a0c4dfb55a", "El Salvador"},
                {"40b6a59d-51df-48b5-817d-9b80fcf6fa29", "Equatorial Guinea"},
                {"0f0fa5fd-424e-49ff-9f25-580029b7c736", "Eritrea"},
                {"328d2d6c-7051-4b95-beba-1a4c41627e27", "Estonia"},
                {"2766d0e7-8baa-4bae-8330-ac8705d0d468", "Ethiopia"},
                {"1b0ad236-1bdb-4531-bb7c-ed56bb40f76e", "Europe"},
                {"b6c6e7fb-3088-4328-9b5d-892758d17322", "Falkland Islands (Malvinas)"},
                {"ab22f903-342e-45dd-a889-4129d8f251db", "Faroe Islands"},
                {"c80042a9-e718-43e7-b93c-26d88f4c2e82", "Fiji"},
                {"c1a51764-cd41-4d11-bf3d-a5beba198ae4", "Finland"},
                {"4d54931e-59d3-4687-bcb3-a8bfaaa68160", "France"},
                {"79dfdc71-1cfb-4f71-8021-126aa0ca946c", "French Guiana"},
                {"fc05182e-9363-4556-8076-3860980ccbfe", "French Polynesia"},
                {"fbbffee8-a6dd-4123-b0ac-11fe7d66cafe", "French Southern Territories"},
                {"18512b2c-a60a-45f6-af68-b7ccd2392220", "Gabon"},
                {"41ee5719-ce8b-43b2-bb81-7ba518c16f0d", "Gambia"},
                {"6dd026ec-1083-40a2-9bb7-6451b1923acd", "Georgia"},
                {"62ff2f55-a7ee-4191-9ffd-9ff31e21ecfb", "Germany"},
                {"ad60f5f3-c468-4b25-8c8a-b540a9d36fb1", "Ghana"},
                {"8df7dd4c-339b-4a05-80da-1cf328ecefbc", "Gibraltar"},
                {"5519dc96-2024-43b0-b7c1-f729c8a204ec", "Greece"},
                {"b454cfdf-a792-4a7f-80c6-63bebf259b16", "Greenland"},
                {"add7a627-899c-4151-a8ff-15600ac93674", "Grenada"},
                {"b3077697-e7ed-4fbb-8756-6b660b62eff4", "Guadeloupe"},
                {"71d066f7-6e3d-4560-9c70-c8993b726d78", "Guam"},
                {"15c0384f-8ce2-4c6c-b5a9-fe1cee5e88e8", "Guatemala"},
                {"daf38f27-00e8-478d-9350-3109645da074", "Guernsey"},
                {"254d405a-7114-4522-98a4-984327b33acf", "Guinea"},
                {"a6598332-f6be-48f3-8553-d6122d6db1e3", "Guinea-Bissau"},
                {"73aa3f3c-1d92-4936-b37e-aad49cf740a2", "Guyana"},
                {"2c077e9a-ede6-4755-a2b9-03749fd7902e", "Haiti"},
                {"1c74fd36-1285-4e18-98dc-a34c7f7d1b2a", "Heard Island and McDonald Islands"},
                {"30a2bf79-391f-46d0-bbda-8c5fe97856a4", "Holy See (Vatican City State)"},
                {"87ae7350-3d77-460d-85b0-7c0794036665", "Honduras"},
                {"53043c19-f4f9-4247-a846-647d8e70b08f", "Hong Kong"},
                {"20119e31-4a96-49d6-bfef-1c82902e13f2", "Hungary"},
                {"4661bb19-b36d-4db5-82e8-9e206494fdfe", "Iceland"},
                {"34238b05-acb8-4da5-b292-85021e6d1dc0", "India"},
                {"1d57caa2-4da0-4a67-81c8-2b3a8ed871fc", "Indonesia"},
                {"8b1ab66c-3eb4-4345-9dbf-0b0106378d19", "Iran, Islamic Republic of"},
                {"be8fe9ec-c583-4e6f-a04e-ca2074a058b7", "Iraq"},
                {"7b78cf7d-d6e6-4189-b590-1b47c2a3c907", "Ireland"},
                {"13496f28-5566-48f7-a10c-66731153983c", "Isle of Man"},
                {"48bea261-4269-433b-890f-8ed6db3f06a3", "Israel"},
                {"a53873fb-ea5b-4c5a-bce3-748a19c81260", "Italy"},
                {"e7aa2a6f-7b76-41aa-b221-27f749ba22e9", "Jamaica"},
                {"6ea033f7-83ac-4b7c-97b1-53c063b688d2", "Japan"},
                {"20bb7038-cb88-468f-a450-f9b399101529", "Jersey"},
                {"3dd6f8e6-facd-4a45-8232-738e0e28d47b", "Jordan"},
                {"9e762274-1245-44a0-9a39-3ffdf077ba17", "Kazakhstan"},
                {"5889d1bb-9cb8-455f-95c2-654e611a430a", "Kenya"},
                {"ba5a9124-a1a0-4418-8b23-9c8cec05f741", "Kiribati"},
                {"ead916bb-0818-426e-b1be-acc42533883b", "Korea, Democratic People's Republic of"},
                {"2889a16f-4644-430d-81fa-9da26a8e9f99", "Korea, Republic of"},
                {"74854b88-40f8-4737-b8f5-891da802db6b", "Kuwait"},
                {"b1d22d5a-49f1-4eef-bc36-9c35d0e7c7f9", "Kyrgyzstan"},
                {"a72e24b7-5920-45ee-81d0-e7f2aae6490b", "Lao People's Democratic Republic"},
                {"94d4fd6b-51a8-4c06-b97b-d67d0464c6b6", "Latvia"},
                {"f439ccbb-67a7-47b3-a469-d34eb71e9e0c", "Lebanon"},
                {"0d68b51a-7397-4655-b909-c3be957eb2a1", "Lesotho"},
                {"91c42aac-4aa3-478c-b0cf-810004ebe087", "Liberia"},
                {"b8cbd262-3d47-40e1-b1db-52e0cfec23f0", "Libyan Arab Jamahiriya"},
                {"644cce5c-35b8-4a53-aa0b-1a85383a25c2", "Liechtenstein"},
                {"933978d8-6a6b-4786-91f4-254cb85b0cce", "Lithuania"},
                {"f58cfa74-7226-418a-92d9-7c2ceb5dfb8f", "Luxembourg"},
                {"2eb7744c-2b02-44a3-96af-f9efd9b4670d", "Macao"},
                {"471f6171-3df9-43b9-ba88-d7f75e187bcf", "Macedonia"},
                {"2d826797-3700-4ad2-9256-661c6184b57f", "Madagascar"},
                {"87a0e7f6-8ffa-4cbb-af08-0b629d5764d3", "Malawi"},
                {"aafd2ae4-da99-487a-aa98-77f4e7165c21", "Malaysia"},
                {"c2a44116-e8f6-4fd9-ba5d-0cada784d2d9", "Maldives"},
                {"9ae958d3-ff50-4b93-aec1-aa6e3c76f0a7", "Mali"},
                {"58c6f714-6189-4983-b777-bb328768d438", "Malta"},
                {"a72ead46-981b-46fb-b03a-0a4e5bbda492", "Marshall Islands"},
                {"3e30e890-e8fc-4ff2-8c89-040f054ae97a", "Martinique"},
                {"5bba4ceb-b4f4-48eb-994a-09d0b9c58a9d", "Mauritania"},
                {"980a6dfd-93c5-46c0-be70-421171e3ace9", "Mauritius"},
                {"7be02e68-baff-4e10-9207-4aed14dd1ba9", "Mayotte"},
                {"d29e0bb1-e54d-4a1d-a1ea-9238a7733c6f", "Mexico"},
                {"5e9333c6-e442-41df-812d-641c1cc07cb4", "Micronesia, Federated States of"},
                {"0bc640d5-1e11-41dc-88f4-ef7254fc551a", "Moldova, Republic of"},
                {"620bab9d-4ef1-4294-b56b-7f9d9af7fe43", "Monaco"},
                {"b69c23ff-0ae6-466c-a2a1-abca5b036a8b", "Mongolia"},
                {"0e8deb5e-5774-42e0-8b81-5848268f6870", "Montenegro"},
                {"6adc9211-821f-4c3a-81b1-7b58fa384091", "Montserrat"},
                {"398f6bf5-004a-4572-8201-af698175c53d", "Morocco"},
                {"f0cbecb4-12d4-4a68-885a-4a5a1519484e", "Mozambique"},
                {"ba8a822b-bd70-480a-b23d-e12d2f6c36f7", "Myanmar"},
                {"a28651f3-5d48-441d-9620-84d8b118929c", "Namibia"},
                {"58157131-0ddb-4439-a12e-ebbb80d61ac7", "Nauru"},
                {"f4265059-892c-4aa3-8f99-2601fedc029e", "Nepal"},
                {"eb8f653f-242f-466f-ab1e-d6a50f3d97cc", "Netherlands"},
                {"69abfb50-c970-4191-b5dc-89a24c4f97bd", "New Caledonia"},
                {"3aa4a655-1e61-4d1c-bd01-2e22c8de9fe1", "New Zealand"},
                {"741c4f39-9e3c-42a5-83d3-b3af83cc3f2b", "Nicaragua"},
                {"f0e093d9-3e3d-4815-a52a-1082a6ea23e8", "Niger"},
                {"317fb365-2c88-4923-aaa9-a759c61cca7e", "Nigeria"},
                {"790ed847-ffb1-4834-80d0-7d768a867025", "Niue"},
                {"8e567d62-af71-45de-832a-56cf5e0aaff6", "Norfolk Island"},
                {"d60040de-576d-48cf-8cd6-f084925a2aa9", "Northern Mariana Islands"},
                {"ad101ddd-a056-41e6-a546-809ea523f898", "Norway"},
                {"bfcd73e6-4a5a-4b9e-864f-ef2790009c44", "Oman"},
                {"eaaf6b77-01f3-47cc-9f4f-206ea74b3fd3", "Other Country"},
                {"af83b485-ab0f-44e9-b539-0acce4d5c3ff", "Pakistan"},
                {"b94367d9-cc3b-40e1-89a1-03e546d27161", "Palau"},
                {"29ff5cf5-c6f5-4cce-9e61-846ffc98ccaa", "Palestinian Territory"},
                {"9b5a0017-b3a0-498a-a2ed-59d70e483e85", "Panama"},
                {"6976cf83-d330-41a2-9549-f7ca05b690db", "Papua New Guinea"},
                {"0e6e2fb3-2f63-4b28-86cd-760864c8f4e3", "Paraguay"},
                {"c24e2de6-0fed-496e-ba24-8b95201a00fb", "Peru"},
                {"ba738fbf-77f6-4bff-9882-ec163e904948", "Philippines"},
                {"23e82644-aafc-40fe-a4bf-977bec238a8a", "Pitcairn"},
                {"459d36ef-49e9-4702-bd16-76aaea2f6f2f", "Poland"},
                {"903e2f8a-d729-429f-abda-7bffc15e1d67", "Portugal"},
                {"bfeba868-12a7-4ea8-872b-1037165f2f2b", "Puerto Rico"},
                {"e4bd9d45-7ab4-4af3-a96c-e624726cd15f", "Qatar"},
                {"43dad190-00d7-4b83-a236-8454aaea52ee", "Reunion"},
                {"fe1e3a60-9a56-4ed4-8a43-af20210b0ee3", "Romania"},
                {"723bf0ca-4ce7-499e-8bf1-e632831387bd", "Russian Federation"},
                {"bb3b5d7c-5686-4b25-a070-d99a16d2af65", "Rwanda"},
                {"30b1afe8-6c3c-4e68-9350-b59a60e1ac62", "Saint Bartelemey"},
                {"d69333bf-7a11-424f-828b-1e3a35a4f1d8", "Saint Helena"},
                {"c865b3f6-270a-4b86-b586-9cc97a6d9f7b", "Saint Kitts and Nevis"},
                {"f20e4027-6cd3-4053-9602-a70de03dd787", "Saint Lucia"},
                {"03dfb653-42cd-461a-a629-862802044d74", "Saint Martin"},
                {"cafb61fc-f118-4241-9e32-a012ba0341b4", "Saint Pierre and Miquelon"},
                {"8c052476-253d-40d7-9d4e-dfaa58ac76c8", "Saint Vincent and the Grenadines"},
                {"a451e9e2-3b4c-4f49-9f45-9f179a2930a2", "Samoa"},
                {"06a873e5-77d2-4ba4-9189-c692f6587f47", "San Marino"},
                {"0a06f74b-f339-4dd4-ba6f-4effc4ef43dc", "Sao Tome and Principe"},
                {"5bab3d86-5b58-4ce2-9758-e70f9efe67fe", "Satellite Provider"},
                {"5ec1bcab-f7ae-4d34-934a-efc4a4590595", "Saudi Arabia"},
                {"0635ee25-0767-4f3b-b192-ead90a3fa45d", "Senegal"},
                {"763f8c7a-8d97-454a-8309-97109ef30387", "Serbia"},
                {"81e58c3d-7535-4b00-b61e-e5dcd408ca1f", "Seychelles"},
                {"e7699675-1eb0-4b72-8c81-3d936b6d1821", "Sierra Leone"},
                {"fe6d36f3-ffe1-4543-bae4-9c0f09d8eb9f", "Singapore"},
                {"9b531578-0ca2-4b61-9644-c347a48ba0b9", "Sint Maarten"},
                {"997bb02a-92ea-46e6-90d1-05cfe84f0141", "Slovakia"},
                {"822ab5eb-07cd-443f-a0ad-8a6b11f36142", "Slovenia"},
                {"3ce49f49-5c5c-494e-9c53-d07975e12573", "Solomon Islands"},
                {"ad841cb0-9151-4ee1-86b3-5c11a974ce68", "Somalia"},
                {"9f693d6a-4731-4480-b633-c982beddf291", "South Africa"},
                {"73901e24-b857-4822-970d-ed746deb2243", "South Georgia and the South Sandwich Islands"},
                {"08a7dfcd-79af-45f0-91d7-68a6f74f789e", "Spain"},
                {"538af73b-6ad6-4ee1-8c69-ee823add6ddf", "Sri Lanka"},
                {"11c6353d-ff41-49ec-bbf5-7962b7cf531e", "Sudan"},
                {"17b29005-cd51-4b18-9c5f-7b68a6755d7b", "Suriname"},
                {"a6b61cca-6dd6-496f-a0a8-9dad7d96a51b", "Svalbard and Jan Mayen"},
                {"8e770602-37f9-4a8c-8c15-df3684d202cc", "Swaziland"},
                {"af59d512-74ac-48a5-8352-a61d5532ce83", "Sweden"},
                {"743f67ec-fd8d-4058-a953-926b3020d396", "Switzerland"},
                {"aa1b507e-4cc9-47f7-b0e3-83d11e54ee4e", "Syrian Arab Republic"},
                {"73946276-88bd-4158-8b08-59cf6365d4fe", "Taiwan"},
                {"bdcd34dd-efd6-40e8-ba0d-355d4c801a33", "Tajikistan"},
                {"8569ec7f-643c-459f-9eeb-b25e6f0f7be3", "Tanzania, United Republic of"},
                {"4e6071a1-7d03-41c4-9db7-8874156a5429", "Thailand"},
                {"2e589180-6c45-4daa-a330-042f73ea52c4", "Timor-Leste"},
                {"085c8db7-9cf9-469e-a462-fe9fc1c69fde", "Togo"},
                {"cd4f3bfe-8b32-4b37-9b00-11724d796507", "Tokelau"},
                {"ccbee7c2-63c3-43b0-9516-7bb141047e5b", "Tonga"},
                {"10e451b1-1e1f-4d0c-9928-afde5e219ffd", "Trinidad and Tobago"},
                {"4f843f0f-2319-454f-b1b9-ffbd235a5d99", "Tunisia"},
                {"51921af7-409a-4ce0-b5c9-64520f3daf7b", "Turkey"},
                {"81fee136-721c-467b-b4b7-6802fbb8d9a0", "Turkmenistan"},
                {"8a56cfb3-53f4-4a58-9b64-2568679e2409", "Turks and Caicos Islands"},
                {"5bfff049-60ec-4fb1-b7c0-c62a5460acf8", "Tuvalu"},
                {"2aa73479-1c3e-48f3-8696-2fa8a8d58aef", "Uganda"},
                {"fb749d0d-cac6-4eb4-bf94-c004c1a91597", "Ukraine"},
                {"669cdc04-6bfa-429a-b6e0-d0df0d029415", "United Arab Emirates"},
                {"3dd19a03-e332-4b43-b41e-5bf07afacd72", "United Kingdom"},
                {"df65f7d2-596e-4915-8540-3646c8b550fb", "United States"},
                {"ff811682-d086-4a37-a7f5-0c8f2d39b3f0", "Uruguay"},
                {"a8aa1e53-604e-4b1d-9af4-66393f73cb13", "Uzbekistan"},
                {"a0d14c60-3d13-4a09-9709-c9cb2e04a027", "Vanuatu"},
                {"23fab817-1c68-446e-8065-0a28a4376590", "Venezuela"},
                {"47344133-b69e-461b-ad40-e51b877f06b5", "Vietnam"},
                {"fc5ef321-00c9-434e-b15c-b02c29f31617", "Virgin Islands, British"},
                {"35af84ea-201f-4ab8-83e4-5ba16fc397e1", "Virgin Islands, U.S."},
                {"1bd7992c-33be-4356-bf9b-b1cb8d22ef03", "Wallis and Futuna"},
                {"991037db-7f8e-4e8b-ab6f-17eae29ca91c", "Western Sahara"},
                {"9423b8ea-e42f-4377-9180-23f19cd08a03", "Yemen"},
                {"6d752cd1-d410-4925-9f37-77daa8282810", "Zambia"},
                {"d1136fab-d9b6-44a8-b44b-bacbd43be674", "Zimbabwe"},
            };

        }

        /// <summary>
        /// Finds an identifier by testing each display name, in list order, for a case-sensitive
        /// ordinal substring match with name. It returns the key of a display name equal to name
        /// if there is one, otherwise the key of the first match, or
        /// string.Empty when nothing matches. Because the test is a substring test, partial input
        /// works: "Zimb" appears only in Zimbabwe, so that entry's key is returned, while
        /// "zimbabwe" in lower case matches nothing and returns string.Empty. A null name makes
        /// string.Contains throw ArgumentNullException, so callers must pass a non-null string.
        /// </summary>
        public static string GetCountryIdByName(string name)
        {
            // The dictionary is built once here. Where is lazy, so no value is tested yet: the
            // query is run in full by Count below and then run again by First over the same
            // dictionary instance.
            var countries = LocalData.CounttriesList();
            var result = countries.Where(x => x.Value.Contains(name));
            var exact = countries.FirstOrDefault(x => x.Value == name);
            if (exact.Key != null)
            {
                return exact.Key;
            }

            // Count enumerates the query to the end, so the whole table is scanned even when an
            // early entry already matched. A count of zero means name occurs in no display value.
            if (result.Count() == 0)
            {
                // No match gives string.Empty rather than null.
                return string.Empty;
            }

            // First cannot throw here, because the check above proved there is at least one match.
            // The query restarts from the beginning and stops at the first matching pair, whose
            // key is returned.
            return result.First().Key;
        }


    }
}
