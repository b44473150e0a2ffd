/*
 * Talks to a cloud REST service through the ICloudInstallationDataSourceClient contract. It
 * creates installations and attaches central units, groups and users to them, deletes
 * installations and central units, starts a free remote-connection subscription, and reads
 * installations, users and groups back. Each call builds a fresh RestClient on _baseUrl and a
 * RestRequest whose resource starts with _installationUrl, then sets the caller's
 * NetworkCredential on it. Writing calls first make sure the inherited token supplier holds an
 * XSRF token, then send that token as both a header and a cookie; read calls send neither. Most
 * operations have a blocking form and a Task form that keeps the same order of steps through
 * ContinueWith chains.
 */
using RestSharp;
using RestSharp.Serializers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Models;
using be.cyladex.prosoft.Classes.Extensions;

namespace be.cyladex.prosoft.Classes.cloud.rest
{
    /// <summary>
    /// The token supplier is shared state. Once a token is stored in it, later writing calls on
    /// this instance skip the fetch step, and so does any other object holding the same supplier.
    /// </summary>
    public class CloudInstallationRestClient : CloudXrfRestClientBase, ICloudInstallationDataSourceClient
    {
        /// <summary>
        /// Host address given to each new RestClient; it never appears in the request resource
        /// itself.
        /// </summary>
        private string _baseUrl;
        /// <summary>
        /// Prefix of every request resource. Paths are joined by plain concatenation, so an id must
        /// be able to follow it directly: prefix "installation/" with id 7 gives
        /// "installation/7/central_unit/".
        /// </summary>
        private string _installationUrl;

        /// <summary>
        /// The installation URL goes to the base class as well as into _installationUrl, while the
        /// token supplier is kept by the base and reached here as _xrfTokenSupplier.
        /// </summary>
        public CloudInstallationRestClient(string baseUrl, string installationUrl, IXsrfTokenSupplier tokenSupplier)
            : base(tokenSupplier, installationUrl)
        {
            _baseUrl = baseUrl;
            _installationUrl = installationUrl;
        }

        // ADD CENTRALUNIT
        public CentralUnitInfo AddCentralUnit(InstallationInfo installation, CentralUnitInfo centralUnitInfo, NetworkCredential credentials)
        {
            // A new client is made per call, so the supplier is the only thing carried from one
            // call to the next.
            var client = new RestClient(_baseUrl);
            // The token is fetched only when the supplier's value is null or empty. This must
            // happen before the header and cookie below read the supplier, or they would carry no
            // token; if the fetch throws, no request is built.
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                this.SetXsrfToken(client, credentials);
            var request = new RestRequest(string.Format("{0}{1}/central_unit/", _installationUrl, installation.InstallationId), Method.POST);
            // The body is a wrapper, not centralUnitInfo itself. It copies five fields and adds an
            // id-only InstallationIdInfo, so the installation id in the body matches the one in
            // the path.
            var addCentralUnitInfo = new CentralUnitInfoAddWrapper()
            {
                CentralUnitId = centralUnitInfo.CentralUnitId,
                IdInProsoft = centralUnitInfo.IdInProsoft,
                Password = centralUnitInfo.Password,
                SerialNumber = centralUnitInfo.SerialNumber,
                TdsNumber = centralUnitInfo.TdsNumber,
                InstallationInfo = new InstallationIdInfo()
                {
                    InstallationId = installation.InstallationId
                }
            };

            // The adapter is set before AddJsonBody, so it is already in place when the body is
            // added.
            request.JsonSerializer = new JsonSerializerAdapter();
            request.Credentials = credentials;

            // Header and cookie carry the same token value, both read from the supplier at this
            // point.
            request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

            request.AddJsonBody(addCentralUnitInfo);

            // The response is not checked here; GetResult receives it together with the supplier
            // and produces what the caller gets back.
            var restResponse = client.Post(request);
            return restResponse.GetResult<CentralUnitInfo>(_xrfTokenSupplier);
        }
        /// <summary>
        /// Task form of AddCentralUnit. The URL, body and headers are the same, but they are built
        /// inside a continuation, so the header reads the supplier only after any token fetch has
        /// finished.
        /// </summary>
        public Task<CentralUnitInfo> AddCentralUnitAsync(InstallationInfo installation, CentralUnitInfo centralUnitInfo, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            Task taskSetXsrfToken;
            // When a token already exists, Task.FromResult(true) supplies an already completed
            // task, so both cases feed the same continuation chain.
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                taskSetXsrfToken = this.SetXsrfTokenAsync(client, credentials);
            else
                taskSetXsrfToken = Task.FromResult(true);

            // ContinueWith runs whether the fetch succeeded or failed. The check below rethrows
            // the fetch's AggregateException, which faults this continuation and therefore the
            // whole returned task, and no request is sent.
            var result = taskSetXsrfToken.ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception;

                var request = new RestRequest(string.Format("{0}{1}/central_unit/", _installationUrl, installation.InstallationId), Method.POST);
                var addCentralUnitInfo = new CentralUnitInfoAddWrapper()
                {
                    CentralUnitId = centralUnitInfo.CentralUnitId,
                    IdInProsoft = centralUnitInfo.IdInProsoft,
                    Password = centralUnitInfo.Password,
                    SerialNumber = centralUnitInfo.SerialNumber,
                    TdsNumber = centralUnitInfo.TdsNumber,
                    InstallationInfo = new InstallationIdInfo()
                    {
                        InstallationId = installation.InstallationId
                    }
                };
                request.JsonSerializer = new JsonSerializerAdapter();
                request.Credentials = credentials;

                request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

                request.AddJsonBody(addCentralUnitInfo);

                // The continuation returns the pending POST task, which makes the outer result a
                // task of a task. Unwrap flattens it so that the next step receives the response
                // itself.
                var taskPost = client.ExecutePostTaskAsync(request);

                return taskPost;
            }).Unwrap().ContinueWith(x =>
                    {
                        // A failed POST is rethrown here. Because the throw happens inside a
                        // continuation, callers see the original AggregateException wrapped again
                        // inside the returned task's own exception.
                        if (x.Exception != null)
                            throw x.Exception;

                        var response = x.Result;
                        // The value GetResult produces becomes the result of the returned task.
                        return response.GetResult<CentralUnitInfo>(_xrfTokenSupplier);
                    });

            return result;
        }

        // DELETE CENTRALUNIT
        public Task<CentralUnitInfo> DeleteCentralUnitAsync(InstallationInfo installation, CentralUnitInfo centralUnitInfo, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            Task taskSetXsrfToken;
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                taskSetXsrfToken = this.SetXsrfTokenAsync(client, credentials);
            else
                taskSetXsrfToken = Task.FromResult(true);

            var result = taskSetXsrfToken.ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception;

                var request = new RestRequest(string.Format("{0}{1}/central_unit/", _installationUrl, installation.InstallationId), Method.DELETE);
                var deleteCentralUnitInfo = new CentralUnitInfoAddWrapper()
                {
                    CentralUnitId = centralUnitInfo.CentralUnitId,
                    IdInProsoft = centralUnitInfo.IdInProsoft,
                    Password = centralUnitInfo.Password,
                    SerialNumber = centralUnitInfo.SerialNumber,
                    TdsNumber = centralUnitInfo.TdsNumber,
                    InstallationInfo = new InstallationIdInfo()
                    {
                        InstallationId = installation.InstallationId
                    }
                };
                request.JsonSerializer = new JsonSerializerAdapter();
                request.Credentials = credentials;

                request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

                request.AddJsonBody(deleteCentralUnitInfo);

                // ExecuteTaskAsync sends with the method set on the request, which is DELETE here;
                // the add calls use ExecutePostTaskAsync instead.
                var taskDelete = client.ExecuteTaskAsync(request);

                return taskDelete;
            }).Unwrap().ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception;

                var response = x.Result;
                return response.GetResult<CentralUnitInfo>(_xrfTokenSupplier);
            });

            return result;
        }

        // ADD INSTALLATION
        public InstallationInfo AddInstallation(InstallationInfo installation, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                this.SetXsrfToken(client, credentials);
            var request = new RestRequest(_installationUrl, Method.POST);

            request.JsonSerializer = new JsonSerializerAdapter();
            request.Credentials = credentials;

            request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

            request.AddJsonBody(installation);

            var restResponse = client.Post(request);
            return restResponse.GetResult<InstallationInfo>(_xrfTokenSupplier);
        }
        /// <summary>
        /// Same steps as AddInstallation, arranged as three stages: fetch the token if missing,
        /// post, then GetResult.
        /// </summary>
        public Task<InstallationInfo> AddInstallationAsync(InstallationInfo installation, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            Task taskSetXsrfToken;
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                taskSetXsrfToken = this.SetXsrfTokenAsync(client, credentials);
            else
                taskSetXsrfToken = Task.FromResult(true);

            // The request is built inside this continuation so that a token fetched just before is
            // already in the supplier when the header is added.
            var result = taskSetXsrfToken.ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception;

                var request = new RestRequest(_installationUrl, Method.POST);
                request.JsonSerializer = new JsonSerializerAdapter();
                request.Credentials = credentials;

                request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

                request.AddJsonBody(installation);

                var taskPost = client.ExecutePostTaskAsync(request);

                return taskPost;
            }).Unwrap()
            .ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception;

                var response = x.Result;
                return response.GetResult<InstallationInfo>(_xrfTokenSupplier);
            });

            return result;
        }

        // ADD INSTALLATION GROUP
        public InstallationGroup AddInstallationGroup(InstallationInfo installation, InstallationGroup installationGroup, NetworkCredential credentials)
        {
            installationGroup.Installation = new InstallationIdInfo()
            {
                InstallationId = installation.InstallationId
            };
            var client = new RestClient(_baseUrl);
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                this.SetXsrfToken(client, credentials);
            // For installation id 15 and prefix "installation/", the group is posted to
            // "installation/15/installation_group/".
            var request = new RestRequest(string.Format("{0}{1}/installation_group/", _installationUrl, installation.InstallationId), Method.POST);

            request.JsonSerializer = new JsonSerializerAdapter();
            request.Credentials = credentials;

            request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

            request.AddJsonBody(installationGroup);

            var restResponse = client.Post(request);
            return restResponse.GetResult<InstallationGroup>(_xrfTokenSupplier);
        }
        /// <summary>
        /// The group is linked to the installation synchronously, before the task chain does any
        /// network work, so the caller's object is already changed when this method returns.
        /// </summary>
        public Task<InstallationGroup> AddInstallationGroupAsync(InstallationInfo installation, InstallationGroup installationGroup, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            Task taskSetXsrfToken;
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                taskSetXsrfToken = this.SetXsrfTokenAsync(client, credentials);
            else
                taskSetXsrfToken = Task.FromResult(true);

            installationGroup.Installation = new InstallationIdInfo()
            {
                InstallationId = installation.InstallationId
            };

            // If the token fetch faulted, the rethrow below stops the chain, but the group keeps
            // its new Installation reference.
            var result = taskSetXsrfToken.ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception;

                var request = new RestRequest(string.Format("{0}{1}/installation_group/", _installationUrl, installation.InstallationId), Method.POST);
                request.JsonSerializer = new JsonSerializerAdapter();
                request.Credentials = credentials;

                request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

                request.AddJsonBody(installationGroup);

                var taskPost = client.ExecutePostTaskAsync(request);

                return taskPost;
            }).Unwrap()
            .ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception;

                var response = x.Result;
                return response.GetResult<InstallationGroup>(_xrfTokenSupplier);
            });

            return result;
        }

        // ADD INSTALLATION USER
        public InstallationUser AddInstallationUser(InstallationInfo installation, InstallationUser installationUser, NetworkCredential credentials)
        {
            installationUser.Installation = new InstallationIdInfo()
            {
                InstallationId = installation.InstallationId
            };
            var client = new RestClient(_baseUrl);
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                this.SetXsrfToken(client, credentials);
            var request = new RestRequest(string.Format("{0}{1}/installation_user/", _installationUrl, installation.InstallationId), Method.POST);

            request.JsonSerializer = new JsonSerializerAdapter();
            request.Credentials = credentials;

            request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

            request.AddJsonBody(installationUser);

            var restResponse = client.Post(request);
            return restResponse.GetResult<InstallationUser>(_xrfTokenSupplier);
        }
        /// <summary>
        /// As in the group variant, the user object is modified before the task chain begins.
        /// </summary>
        public Task<InstallationUser> AddInstallationUserAsync(InstallationInfo installation, InstallationUser installationUser, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            Task taskSetXsrfToken;
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                taskSetXsrfToken = this.SetXsrfTokenAsync(client, credentials);
            else
                taskSetXsrfToken = Task.FromResult(true);

            installationUser.Installation = new InstallationIdInfo()
            {
                InstallationId = installation.InstallationId
            };

            var result = taskSetXsrfToken.ContinueWith(x =>
            {
                    if (x.Exception != null)
                        throw x.Exception;

                    var request = new RestRequest(string.Format("{0}{1}/installation_user/", _installationUrl, installation.InstallationId), Method.POST);
                    request.JsonSerializer = new JsonSerializerAdapter();
                    request.Credentials = credentials;

                    request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                    request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

                    request.AddJsonBody(installationUser);

                    // The pending POST is returned as is; Unwrap on the outer task lets the next
                    // stage receive its response.
                    var taskPost = client.ExecutePostTaskAsync(request);

                    return taskPost;
                }).Unwrap()
                .ContinueWith(x =>
                {
                    if (x.Exception != null)
                        throw x.Exception;

                    var response = x.Result;
                    return response.GetResult<InstallationUser>(_xrfTokenSupplier);
                });

            return result;
        }

        // DELETE INSTALLATION
        public InstallationInfo DeleteInstallation(long installationId, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                this.SetXsrfToken(client, credentials);
            var request = new RestRequest(string.Format("{0}{1}/", _installationUrl, installationId), Method.DELETE);

            request.Credentials = credentials;

            request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

            var restResponse = client.Delete(request);
            return restResponse.GetResult<InstallationInfo>(_xrfTokenSupplier);
        }
        /// <summary>
        /// Task form of DeleteInstallation; it sets a serializer, but no body is added here either.
        /// </summary>
        public Task<InstallationInfo> DeleteInstallationAsync(long installationId, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            Task taskSetXsrfToken;
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                taskSetXsrfToken = this.SetXsrfTokenAsync(client, credentials);
            else
                taskSetXsrfToken = Task.FromResult(true);

            var result = taskSetXsrfToken.ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception;

                var request = new RestRequest(string.Format("{0}{1}/", _installationUrl, installationId), Method.DELETE);
                request.JsonSerializer = new JsonSerializerAdapter();

                request.Credentials = credentials;

                request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
                request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

                // The request task is returned straight from the continuation, and Unwrap lets the
                // next stage see its response.
                return client.ExecuteTaskAsync(request);
            }).Unwrap().ContinueWith(x =>
            {
                if (x.Exception != null)
                    throw x.Exception;

                return x.Result.GetResult<InstallationInfo>(_xrfTokenSupplier);
            });

            return result;
        }

        // ENABLE REMOTE SERVICE TRAIL
        public void EnableRemoteServiceTrail(long installationId, NetworkCredential credentials)
        {
            var client = new RestClient(_baseUrl);
            if (string.IsNullOrEmpty(_xrfTokenSupplier.XsrfToken))
                this.SetXsrfToken(client, credentials);
            var request = new RestRequest(string.Format("{0}{1}/service_subscription/free/", _installationUrl, installationId), Method.POST);
            var activateSubscription = new ActivateSubscriptions();
            // The list is created here, so the body lists only the single service added below.
            activateSubscription.ServicesToActivate = new List<ServiceSubscription>();
            activateSubscription.ServicesToActivate.Add(new ServiceSubscription()
            {
                ServiceName = "remote_prosoft_connection"
            });
            request.JsonSerializer = new JsonSerializerAdapter();
            request.Credentials = credentials;

            request.AddHeader("X-XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);
            request.AddCookie("XSRF-TOKEN", _xrfTokenSupplier.XsrfToken);

            request.AddJsonBody(activateSubscription);

            var restResponse = client.Post(request);
            // Validate is the only check on the outcome, and unlike the GetResult calls it is not
            // given the token supplier.
            restResponse.Validate();
        }


        /// <summary>
        /// Reads without any XSRF step: there is no token fetch, header or cookie, only the
        /// credentials. The serial is inserted into the query as given, so prefix "installation/"
        /// and serial "A12" give "installation/serial?serial=A12".
        /// </summary>
        public Task<List<InstallationInfo>> GetExistingInstallationForSerialAsync(string serialnumber, NetworkCredential networkCredentials)
        {
            var restClient = new RestClient(_baseUrl);

            var request = new RestRequest(string.Format("{0}serial?serial={1}", _installationUrl, serialnumber), Method.GET);
            request.Credentials = networkCredentials;
            Task<List<InstallationInfo>> task = restClient.ExecuteGetTaskAsync(request)
                .ContinueWith<List<InstallationInfo>>(result =>
                {
                    // A faulted GET is rethrown, so the returned task faults with the original
                    // exception wrapped once more. Otherwise the response is turned into a list by
                    // GetResult.
                    if (result.Exception == null)
                    {
                        return result.Result.GetResult<List<InstallationInfo>>(_xrfTokenSupplier);
                    }
                    else
                    {
                        throw result.Exception;
                    }
                });

            return task;
        }
        /// <summary>
        /// Blocking twin of the serial lookup; Execute sends the GET set on the request, and
        /// GetResult shapes the list.
        /// </summary>
        public List<InstallationInfo> GetExistingInstallationForSerial(string serialnumber, NetworkCredential networkCredential)
        {
            var restClient = new RestClient(_baseUrl);
            var request = new RestRequest(string.Format("{0}serial?serial={1}", _installationUrl, serialnumber), Method.GET);
            request.Credentials = networkCredential;

            var result = restClient.Execute(request);
            return result.GetResult<List<InstallationInfo>>(_xrfTokenSupplier);
        }

        /// <summary>
        /// Uses the same resource as DeleteInstallation, the prefix plus id plus a slash, but with
        /// GET and no XSRF data.
        /// </summary>
        public InstallationInfo GetInstallationDetails(long installationId, NetworkCredential credentials)
        {
            var restClient = new RestClient(_baseUrl);
            var request = new RestRequest(string.Format("{0}{1}/", _installationUrl, installationId), Method.GET);
            request.Credentials = credentials;
            var result = restClient.Execute(request);
            return result.GetResult<InstallationInfo>(_xrfTokenSupplier);
        }
        /// <summary>
        /// Task form of the details lookup; a faulted GET task is rethrown inside the continuation,
        /// the same way as in the serial lookup.
        /// </summary>
        public Task<InstallationInfo> GetInstallationDetailsAsync(long installationId, NetworkCredential credentials)
        {
            var restClient = new RestClient(_baseUrl);
            var request = new RestRequest(string.Format("{0}{1}/", _installationUrl, installationId), Method.GET);
            request.Credentials = credentials;
            Task<InstallationInfo> task = restClient.ExecuteGetTaskAsync(request)
                .ContinueWith<InstallationInfo>(result =>
                {
                    if (result.Exception == null)
                    {
                        return result.Result.GetResult<InstallationInfo>(_xrfTokenSupplier);
                    }
                    else
                    {
                        throw result.Exception;
                    }
                });

            return task;
        }

        /// <summary>
        /// Lists installations at the bare prefix. When systemIntegratorInstallationsOnly is false,
        /// no role parameter is sent at all; when true, one role query parameter built from
        /// RoleValues.si is added.
        /// </summary>
        public IEnumerable<InstallationInfo> GetInstallations(NetworkCredential credentials, bool systemIntegratorInstallationsOnly)
        {
            var restClient = new RestClient(_baseUrl);
            var request = new RestRequest(_installationUrl, Method.GET);
            request.Credentials = credentials;
            if (systemIntegratorInstallationsOnly)
                request.AddQueryParameter("role", RoleValues.si.ToString());
            var result = restClient.Execute(request);
            return result.GetResult<IEnumerable<InstallationInfo>>(_xrfTokenSupplier);
        }
        /// <summary>
        /// Same request as GetInstallations, including the optional role parameter. The response is
        /// read inside a continuation that rethrows a faulted GET.
        /// </summary>
        public Task<IEnumerable<InstallationInfo>> GetInstallationsAsync(NetworkCredential credentials, bool systemIntegratorInstallationsOnly)
        {
            var restClient = new RestClient(_baseUrl);
            var request = new RestRequest(_installationUrl, Method.GET);
            request.Credentials = credentials;
            if (systemIntegratorInstallationsOnly)
                request.AddQueryParameter("role", RoleValues.si.ToString());
            Task<IEnumerable<InstallationInfo>> task = restClient.ExecuteGetTaskAsync(request)
                .ContinueWith<IEnumerable<InstallationInfo>>(result =>
            {
                if (result.Exception == null)
                {
                    return result.Result.GetResult<IEnumerable<InstallationInfo>>(_xrfTokenSupplier);
                }
                else
                {
                    throw result.Exception;
                }
            });

            return task;
        }

        /// <summary>
        /// Reads from the same installation_user/ path that AddInstallationUser posts to, here with
        /// GET and without XSRF data.
        /// </summary>
        public Task<IEnumerable<InstallationUser>> GetInstallationUsersAsync(long installationId, NetworkCredential credentials)
        {
            var restClient = new RestClient(_baseUrl);
            var request = new RestRequest(string.Format("{0}{1}/installation_user/", _installationUrl, installationId), Method.GET);
            request.Credentials = credentials;

            Task<IEnumerable<InstallationUser>> task = restClient.ExecuteGetTaskAsync(request)
                .ContinueWith<IEnumerable<InstallationUser>>(result =>
                {
                    if (result.Exception == null)
                    {
                        return result.Result.GetResult<IEnumerable<InstallationUser>>(_xrfTokenSupplier);
                    }
                    else
                    {
                        throw result.Exception;
                    }
                });

            return task;
        }

        /// <summary>
        /// Group counterpart of GetInstallationUsersAsync, reading the installation_group/ path
        /// that AddInstallationGroup posts to; it has only a Task form.
        /// </summary>
        public Task<IEnumerable<InstallationGroup>> GetInstallationGroupsAsync(long installationId, NetworkCredential credentials)
        {
            var restClient = new RestClient(_baseUrl);
            var request = new RestRequest(string.Format("{0}{1}/installation_group/", _installationUrl, installationId), Method.GET);
            request.Credentials = credentials;

            Task<IEnumerable<InstallationGroup>> task = restClient.ExecuteGetTaskAsync(request)
                .ContinueWith<IEnumerable<InstallationGroup>>(result =>
                {
                    if (result.Exception == null)
                    {
                        return result.Result.GetResult<IEnumerable<InstallationGroup>>(_xrfTokenSupplier);
                    }
                    else
                    {
                        throw result.Exception;
                    }
                });

            return task;
        }

        /// <summary>
        /// Blocking twin of GetInstallationUsersAsync: same path and credentials, with the response
        /// passed directly to GetResult.
        /// </summary>
        public IEnumerable<InstallationUser> GetInstallationUsers(long installationId, NetworkCredential credentials)
        {
            var restClient = new RestClient(_baseUrl);
            var request = new RestRequest(string.Format("{0}{1}/installation_user/", _installationUrl, installationId), Method.GET);
            request.Credentials = credentials;
            var result = restClient.Execute(request);

            return result.GetResult<IEnumerable<InstallationUser>>(_xrfTokenSupplier);
        }
    }
}
