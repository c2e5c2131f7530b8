<%@ Page Language="C#" %>
<%
    int n = Session["n"] == null ? 0 : (int)Session["n"];
    Session["n"] = n + 1;
    Response.Write("Hello " + Request.QueryString["name"] + " " + n);
%>
