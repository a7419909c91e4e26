<%-- Stand-in for the MKService web service: the class is MKServiceStub.MKService in bin/MKServiceStub.exe. --%>
<%@ WebService Language="C#" Class="MKServiceStub.MKService" %>
